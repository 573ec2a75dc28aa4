/*
 * Designer collection editor for NavigatorGroupCollection that suspends the owning
 * OutlookNavigator's layout while the edited items are written back, and resumes it once
 * afterward.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Basis.Windows.Forms.Navigator
{
	internal class NavigatorGroupCollectionEditor:System.ComponentModel.Design.CollectionEditor
	{
		public NavigatorGroupCollectionEditor():base(typeof(NavigatorGroupCollection))
		{
		}

		protected override object SetItems(object editValue, object[] value)
		{
			OutlookNavigator navigator = Context.Instance as OutlookNavigator;
			if(navigator!=null)navigator.SuspendLayout();
			object result = base.SetItems (editValue, value);
			if(navigator!=null)navigator.ResumeLayout();
			return result;
		}
	}
}

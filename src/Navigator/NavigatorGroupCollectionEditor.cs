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
			// Layout is paused while the groups are replaced so the navigator lays out once, not
			// per item; it is skipped when the edited instance is another type.
			OutlookNavigator onav = Context.Instance as OutlookNavigator;
			if(onav!=null)onav.SuspendLayout();
			object o = base.SetItems (editValue, value);
			if(onav!=null)onav.ResumeLayout();
			return o;
		}
	}
}

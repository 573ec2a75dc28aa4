using System.Windows.Forms;

namespace Basis.Windows.Forms.Browser
{
	internal class ViewHandlerInternal : ViewHandlerBase
	{
		private int _LastIdentity;

		public ViewHandlerInternal(int employeeId, string programKey) : base(employeeId, programKey)
		{

		}
	
		public override void Populate()
		{
		}

		public override bool Persist(ViewObject view)
		{
			// Reports success without storing the view anywhere; a new view gets the next identity,
			// which its View-menu entry needs.
			view.Identity = view.Identity ?? ++_LastIdentity;
			return true;
		}

		public override bool Delete(ViewObject view)
		{
			// Always reports failure; nothing is removed.
			return false;
		}
	}
}

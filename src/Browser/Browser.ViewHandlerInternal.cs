using System.Windows.Forms;

namespace Basis.Windows.Forms.Browser
{
	internal class ViewHandlerInternal : ViewHandlerBase
	{
		public ViewHandlerInternal(int employeeId, string programKey) : base(employeeId, programKey)
		{

		}
	
		public override void Populate()
		{
		}

		public override bool Persist(ViewObject view)
		{
			// Reports success without storing the view anywhere.
			return true;
		}

		public override bool Delete(ViewObject view)
		{
			// Always reports failure; nothing is removed.
			return false;
		}
	}
}

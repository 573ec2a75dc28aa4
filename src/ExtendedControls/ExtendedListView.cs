/*
 * Applies the Explorer visual theme to the native list view once its handle exists, on Vista or
 * later.
 */
using System;
using System.Windows.Forms;


namespace Basis.Windows.Forms.ExtendedControls
{

	class ExtendedListView : System.Windows.Forms.ListView
	{
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (NativeMethods.IsVistaOrLater)
			{
				NativeMethods.SetWindowTheme(this.Handle, "explorer", null); // use explorer theme
			}
		}
	}

}

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace Basis.Windows.Forms {
	/// <summary>
	/// A container that supports a transparent background color.
	/// </summary>
	[Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner))]
	internal class TransparentContainer : ContainerControl {

		/// <summary>
		/// The style must be set for a transparent BackColor to be accepted; without it assigning
		/// one throws.
		/// </summary>
		public TransparentContainer() {
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.UpdateStyles();
		}

	}
}

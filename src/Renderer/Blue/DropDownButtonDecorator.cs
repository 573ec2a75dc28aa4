using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Paints a DropDownButton as a button with the drop-down glyph at its right edge.
	/// </summary>
	internal class DropDownButtonDecorator : ButtonDecorator
	{
		public DropDownButtonDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
		}

		public override bool BeforePaint(PaintEventArgs e)
		{
			base.BeforePaint(e);
			e.Graphics.DrawImage(GetDropDownGlyph(DropDownGlyps.Normal), Control.Width - 18, (Control.Height - 16) / 2, 16, 16);
			return true;
		}
	}
}

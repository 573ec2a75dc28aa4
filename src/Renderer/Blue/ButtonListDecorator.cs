using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Fills a ButtonList with the palette's tool strip gradient, left to right.
	/// </summary>
	internal class ButtonListDecorator : Decorator
	{
		public ButtonListDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
		}

		public override bool BeforePaintBackground(PaintEventArgs e)
		{
			if (Control.Width == 0 || Control.Height == 0)
				return true;
			using (LinearGradientBrush brush = new LinearGradientBrush(Control.ClientRectangle, ColorTable.ToolStripGradientBegin, ColorTable.ToolStripGradientEnd, 0f))
				e.Graphics.FillRectangle(brush, Control.ClientRectangle);
			return true;
		}
	}
}

/*
 * Paints a button entirely by itself and returns true. In the pattern NavigatorGroup shows, that
 * skips the control's own paint and AfterPaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Paints a button with the palette's button gradient and border for its state, then its
	/// image and text.
	/// </summary>
	internal class ButtonDecorator : Decorator
	{
		public ButtonDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
		}

		public override bool BeforePaint(PaintEventArgs e)
		{
			ButtonBase button = (ButtonBase)Control;
			PaintEventArgs args = new PaintEventArgs(e.Graphics, button.ClientRectangle);
			// Hover comes from the current screen mouse position converted to client coordinates,
			// not from mouse events, so it reflects the cursor at paint time.
			bool hovered = button.ClientRectangle.Contains(button.PointToClient(System.Windows.Forms.Control.MousePosition));
			// A disabled button wins over everything. Pressed needs hover and MouseButtons equal
			// to exactly Left, so holding Left and Right together paints MouseOver.
			PaintType type = !button.Enabled ? PaintType.Disabled
				: hovered && System.Windows.Forms.Control.MouseButtons == MouseButtons.Left ? PaintType.Pressed
				: hovered ? PaintType.MouseOver : PaintType.Normal;
			PaintGradientBack(args, type);
			PaintGradientBorder(args, type);
			if (button.Image != null)
				e.Graphics.DrawImage(button.Image, (button.Width - button.Image.Width) / 2, (button.Height - button.Image.Height) / 2, button.Image.Width, button.Image.Height);
			DrawText(e.Graphics, button.ClientRectangle, button.TextAlign, ColorTable.ButtonForeColor);
			return true;
		}
	}
}

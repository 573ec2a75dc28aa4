/*
 * Paints a ButtonListItem from the hover and press state the item tracks itself, not by polling
 * the mouse, then lets the item draw its own content.
 */
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Paints a ButtonListItem with the palette's button gradient for its state, then its text.
	/// </summary>
	internal class ButtonListItemDecorator : Decorator
	{
		private readonly ButtonListItem _Control;

		public ButtonListItemDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
			_Control = control as ButtonListItem;
		}

		public override bool BeforePaint(PaintEventArgs e)
		{
			PaintEventArgs args = new PaintEventArgs(e.Graphics, _Control.ClientRectangle);
			// The order sets precedence: disabled, then pressed, then hovered.
			PaintType type = !_Control.Enabled ? PaintType.Disabled
				: _Control.IsPressed ? PaintType.Pressed
				: _Control.IsHovered ? PaintType.MouseOver : PaintType.Normal;
			PaintGradientBack(args, type);
			PaintGradientBorder(args, type);
			// Disabled items draw their content in the disabled editor colour, enabled ones in the
			// button fore colour.
			_Control.PaintContent(e.Graphics, _Control.Enabled ? ColorTable.ButtonForeColor : ColorTable.EditorForeColorDisabled);
			return true;
		}
	}
}

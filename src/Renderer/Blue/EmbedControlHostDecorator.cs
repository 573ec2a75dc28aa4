/*
 * The constructor sets the host's three editor back colours and a border width of 1 from the
 * palette once; painting then adds only the border line.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Gives an EmbedControlHost the palette's editor colours and a one-pixel editor border.
	/// </summary>
	internal class EmbedControlHostDecorator : Decorator
	{
		private readonly EmbedControlHost _Control;

		public EmbedControlHostDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
			_Control = control as EmbedControlHost;
			_Control.BackColorDefault = colorTable.EditorBackColor;
			_Control.BackColorFocused = colorTable.EditorActiveBackColor;
			_Control.BackColorDisabled = colorTable.EditorBackColorDisabled;
			_Control.BorderWidth = 1;
		}

		public override void AfterPaintBackground(PaintEventArgs e)
		{
			// Width - 1 and Height - 1 keep the right and bottom lines inside the control, because
			// DrawRectangle with a one-pixel pen covers one pixel past the given size.
			using (Pen pen = new Pen(ColorTable.EditorBorder))
				e.Graphics.DrawRectangle(pen, 0, 0, _Control.Width - 1, _Control.Height - 1);
		}
	}
}

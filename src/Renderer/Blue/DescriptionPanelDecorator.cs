using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Paints the description banner with the palette's button gradient, the text, the icon and a
	/// frame line along the bottom edge.
	/// </summary>
	internal class DescriptionPanelDecorator : Decorator
	{
		private readonly DescriptionPanel _Control;

		public DescriptionPanelDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
			_Control = control as DescriptionPanel;
		}

		public override bool BeforePaintBackground(PaintEventArgs e)
		{
			if (_Control.Width > 0 && _Control.Height > 0)
				using (LinearGradientBrush brush = new LinearGradientBrush(_Control.ClientRectangle, ColorTable.ButtonGradientBegin, ColorTable.ButtonGradientEnd, 90f))
					e.Graphics.FillRectangle(brush, _Control.ClientRectangle);
			using (Pen pen = new Pen(ColorTable.ActiveWindowFrameBorder))
				e.Graphics.DrawLine(pen, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
			Default.DescriptionPanelDecorator.Paint(e.Graphics, _Control, ColorTable.ButtonForeColor);
			return true;
		}
	}
}

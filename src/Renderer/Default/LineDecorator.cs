/*
 * Paints a Line control itself: its text at the left edge in the info text color, then a
 * horizontal rule at half the control's height, from 2 pixels past the text to the right edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	class LineDecorator : Decorator
	{
		private Line _Control;

		public LineDecorator(System.Windows.Forms.Control control)
			: base(control)
		{
			_Control = control as Line;
		}

		public override bool BeforePaint(PaintEventArgs e)
		{
			SizeF size = e.Graphics.MeasureString(_Control.Text, _Control.Font);
			using (SolidBrush brush = new SolidBrush(SystemColors.InfoText))
				e.Graphics.DrawString(_Control.Text, _Control.Font, brush, new PointF(0, (_Control.Height - size.Height) / 2));
			using (Pen pen = new Pen(SystemColors.InfoText))
				e.Graphics.DrawLine(pen, new Point(Convert.ToInt32(size.Width + 2), _Control.Height / 2), new Point(_Control.Width, _Control.Height / 2));
			// Returning true stops further painting, so this drawing is the whole of the control.
			return true;
		}
	}
}

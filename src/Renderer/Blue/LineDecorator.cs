/*
 * Paints a labelled divider: the control's text at the left edge, centred vertically, then a
 * horizontal rule across the rest of the width, both in the information-text color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	internal class LineDecorator : Decorator
	{
		private Line _Control;

		public LineDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
			this._Control = control as Line;
		}

		public override bool BeforePaint(PaintEventArgs e)
		{
			// The text is measured first because its size sets both the vertical offset (height
			// 20, text height 14 gives y = 3) and where the rule starts.
			SizeF textSize = e.Graphics.MeasureString(this._Control.Text, this._Control.Font);

			using (var b = new SolidBrush(this.ColorTable.InformationText))
			{
				e.Graphics.DrawString(this._Control.Text, this._Control.Font, b,
					new PointF(0, (this._Control.Height - textSize.Height) / 2));
			}
			using (Pen p = new Pen(this.ColorTable.InformationText))
			{
				// The rule starts 2 pixels right of the measured text and runs at half the control
				// height.
				e.Graphics.DrawLine(p,
					new Point(System.Convert.ToInt32(textSize.Width + 2), this._Control.Height / 2),
					new Point(this._Control.Width, this._Control.Height / 2));
			}
			return true;
		}
	}
}

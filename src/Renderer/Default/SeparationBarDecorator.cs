/*
 * Paints a SeparationBar as a band with a bold title: a horizontal gradient fill, a bottom border
 * line, an expand glyph at the right when the bar can collapse, and its text. BeforePaint returns
 * true, so this replaces the control's own painting.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	class SeparationBarDecorator : Decorator
	{
        private readonly SeparationBar _Control;
        private readonly SolidBrush _BackBrush;
        private readonly Pen _BorderPen;

        public SeparationBarDecorator(System.Windows.Forms.Control control)
			: base(control)
		{
			_Control = control as SeparationBar;
			_BackBrush = new SolidBrush(SystemColors.Info);
			_BorderPen = new Pen(SystemColors.WindowFrame);
			_Control.Font = new Font(_Control.Font, FontStyle.Bold);
		}

		public override bool BeforePaint(PaintEventArgs e)
		{
			// Gradient fill back color
			Color color = SystemColors.ControlLight;
			// The gradient's middle color turns white only when the bar is hovered and can
			// collapse.
			if (_Control.IsHovered && _Control.IsCollapsable)
				color = Color.FromArgb(0xff, 0xff, 0xff);
			using (LinearGradientBrush brush = new LinearGradientBrush(_Control.DisplayRectangle, SystemColors.Control, color, 0f))
			{
				// Factors 0, 1 and 0 at positions 0, 0.5 and 1 run the fill from the control color
				// at the left edge to the middle color at the center and back again at the right
				// edge.
				Blend blend = new Blend(3);
				blend.Positions[0] = 0.0f;
				blend.Factors[0] = 0f;
				blend.Positions[1] = 0.5f;
				blend.Factors[1] = 1f;
				blend.Positions[2] = 1.0f;
				blend.Factors[2] = 0f;
				brush.Blend = blend;
				e.Graphics.FillRectangle(brush, _Control.DisplayRectangle);
			}
			// Border
			using (Pen pen = new Pen(SystemColors.ControlDark, 0.5f))
				e.Graphics.DrawLine(pen, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
			// Drawt text.
			Rectangle textBounds = _Control.DisplayRectangle;
			if (_Control.IsCollapsable)
			{
				// A collapsed bar shows the Up glyph and an expanded one the Down glyph; the text
				// area loses the glyph's width, 16 pixels for the base glyph, so text does not run
				// under it.
				Image glyph = GetExpandGlyph(_Control.Collapsed ? ExpandButtonGlyphTypes.Up : ExpandButtonGlyphTypes.Down);
				e.Graphics.DrawImage(glyph, new Point(_Control.Width - glyph.Width - 2, 2));
				if (_Control.IsCollapsable)
					textBounds.Width -= glyph.Width;
				glyph.Dispose();
			}
			DrawText(e.Graphics, textBounds, ContentAlignment.MiddleLeft, SystemColors.InfoText);
			return true;
		}
	}
}

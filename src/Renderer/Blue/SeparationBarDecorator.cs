/*
 * Paints the background of a collapsible section header bar. A horizontal gradient peaks in the
 * middle, white highlight lines run along the top and left edges, and a border line runs along the
 * bottom. On collapsible bars an expand glyph sits at the right, and the bold caption text is
 * drawn in the space that remains.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Basis.Windows.Forms.Renderer.Blue
{
    internal class SeparationBarDecorator : Decorator
    {
        SeparationBar _Control;

        public SeparationBarDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            this._Control = control as SeparationBar;
            this._Control.Font = new Font(this._Control.Font, FontStyle.Bold);
        }

        public override bool BeforePaintBackground(PaintEventArgs e)
        {
            Color gradientEnd = this.ColorTable.ButtonGradientBegin;

            // The gradient's centre turns white only while a collapsible bar is hovered; bars that
            // cannot collapse never change on hover.
            if (this._Control.IsHovered && this._Control.IsCollapsable)
                gradientEnd = Color.FromArgb(255,255,255);

            using (var b = new LinearGradientBrush(this._Control.DisplayRectangle,
                this.ColorTable.ButtonGradientEnd, gradientEnd, 0f))
            {
                // Factors 0, 1 and 0 at positions 0, 0.5 and 1 make both ends ButtonGradientEnd
                // and the middle gradientEnd, so the color runs out to the centre and back.
                Blend blend = new Blend(3);
                blend.Positions[0] = 0f;
                blend.Factors[0] = 0f;
                blend.Positions[1] = 0.5f;
                blend.Factors[1] = 1f;
                blend.Positions[2] = 1f;
                blend.Factors[2] = 0f;

                b.Blend = blend;
                e.Graphics.FillRectangle(b, this._Control.DisplayRectangle);
            }

            using (var p = new Pen(Color.FromArgb(255,255,255), 0.5f))
            {
                e.Graphics.DrawLine(p, 0, 0, this._Control.Width, 0);
                e.Graphics.DrawLine(p, 0, 0, 0, this._Control.Height);
            }

            using (Pen p = new Pen(this.ColorTable.ToolStripBorder, 0.5f))
            {
                e.Graphics.DrawLine(p, 0, this._Control.Height - 1, this._Control.Width, this._Control.Height - 1);
            }

            Rectangle r = this._Control.DisplayRectangle;
            if (this._Control.IsCollapsable)
            {
                // The glyph points up when the bar is collapsed and down when it is expanded; the
                // image is disposed once it has been drawn.
                Image img = GetExpandGlyph(this._Control.Collapsed
                    ? ExpandButtonGlyphTypes.Up : ExpandButtonGlyphTypes.Down);
                e.Graphics.DrawImage(img, new Point(this._Control.Width - img.Width - 2, 2));
                // The text rectangle is narrowed by the glyph's width so the MiddleLeft text does
                // not run under the glyph.
                if(this._Control.IsCollapsable)
                    r.Width -= img.Width;
                img.Dispose();
            }

            DrawText(e.Graphics, r, System.Drawing.ContentAlignment.MiddleLeft, this.ColorTable.ButtonPressedForeColor);
            return true;
        }
    }
}

/*
 * Paints a spin button's up and down halves after the standard background is drawn.
 * AfterPaintBackground handles each half: it paints a gradient background only while that half is
 * pressed or hot, then draws an arrow glyph. The glyph is drawn into its own bitmap sized to the
 * half's rectangle, and that bitmap is disposed once drawn. Colours come from the inherited
 * ColorTable.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
    internal class SpinButtonDecorator : Decorator
    {
        private SpinButton _Control;
        public SpinButtonDecorator(Control control, BaseColorTable colorTable) : base(control, colorTable)
        {
            // Stays null when the control is not a SpinButton, and AfterPaintBackground then fails
            // on first use.
            _Control = control as SpinButton;
        }
        public override void AfterPaintBackground(PaintEventArgs e)
        {
            // Wrapping the shared Graphics with UpRect as the clip rectangle lets PaintBackground
            // and DrawGlyph take their bounds from ClipRectangle.
            PaintEventArgs args = new PaintEventArgs(e.Graphics, _Control.UpRect);
            if (_Control.IsPressedUp || _Control.IsHotUp)
            {
                PaintBackground(args, true, _Control.IsPressedUp, _Control.IsHotUp);
            }
            // Passing true for rotate flips the downward triangle so the up half shows an upward
            // arrow.
            using (Image glyph = DrawGlyph(new PaintEventArgs(e.Graphics, _Control.UpRect), true, true))
                e.Graphics.DrawImageUnscaled(glyph, _Control.UpRect);
            args = new PaintEventArgs(e.Graphics, _Control.DownRect);
            if (_Control.IsPressedDown || _Control.IsHotDown)
            {
                PaintBackground(args, true, _Control.IsPressedDown, _Control.IsHotDown);
            }
            // Passing false for rotate keeps the downward triangle for the down half.
            using (Image glyph = this.DrawGlyph(new PaintEventArgs(e.Graphics, _Control.DownRect), true, false))
                e.Graphics.DrawImageUnscaled(glyph, _Control.DownRect);
        }
        /// <summary>
        /// Draws four layers in order: a solid border fill, a banded vertical gradient, a highlight
        /// outline and a soft elliptical glow, each inside the inner rectangle.
        /// </summary>
        private void PaintBackground(PaintEventArgs e, bool enabled, bool pressed, bool hovered)
        {
            Pen borderPen, highlightPen;
            System.Drawing.Drawing2D.Blend blend;
            Color darkColor = this.ColorTable.SystemButtonBorder;
            Color highlightColor = this.ColorTable.SystemButtonHighlight;
            if (enabled)
            {
                // Pressed wins over hot: when both are true, the pressed colour is used.
                if (!pressed && (hovered != false))
                {
                    darkColor = this.ColorTable.EditorButtonActiveGradientDark;
                    highlightColor = Color.FromArgb(0xff, 0xff, 0xff, 0xff);
                }
                else if (pressed)
                {
                    darkColor = this.ColorTable.EditorButtonPressedGradientDark;
                    highlightColor = Color.FromArgb(0xff, 0xff, 0xff, 0xff);
                }
            }
            Rectangle rect = e.ClipRectangle;
            using (borderPen = new Pen(Color.FromArgb(darkColor.A, GetAlphaBlendedColor(darkColor, Color.FromArgb(0xff, 0x80, 0x80, 0x80), 100))))
            {
                using (SolidBrush borderBrush = new SolidBrush(borderPen.Color))
                    e.Graphics.FillRectangle(borderBrush, rect);
            }

            // Shrinking by one pixel on each side leaves the earlier solid fill showing as a
            // one-pixel border.
            rect.Inflate(-1, -1);
            Color darkGradientColor = Color.FromArgb(darkColor.A, darkColor);
            Color lightGradientColor = Color.FromArgb(highlightColor.A, highlightColor);
            using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, darkGradientColor, lightGradientColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                // Factors weight toward the light colour, so 0.7 at the top fades to 0.4 by 45%.
                // The repeated 0.45 position then drops straight to the dark colour, giving a hard
                // band, before easing to 0.2 at the bottom.
                blend = new System.Drawing.Drawing2D.Blend(4);
                blend.Positions[0] = 0f;
                blend.Factors[0] = 0.7f;
                blend.Positions[1] = 0.45f;
                blend.Factors[1] = 0.4f;
                blend.Positions[2] = 0.45f;
                blend.Factors[2] = 0f;
                blend.Positions[3] = 1f;
                blend.Factors[3] = 0.2f;
                brush.Blend = blend;
                e.Graphics.FillRectangle(brush, rect);
            }
            // The outline uses 35% of the highlight alpha, so a fully opaque highlight of 255
            // becomes 89.
            using (highlightPen = new Pen(Color.FromArgb((int)(highlightColor.A * 0.35), highlightColor)))
            {
                e.Graphics.DrawPolygon(highlightPen, this.GetPointsFromRectangle(rect));
            }
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddEllipse(rect);
                using (System.Drawing.Drawing2D.PathGradientBrush glowBrush = new System.Drawing.Drawing2D.PathGradientBrush(path))
                {
                    glowBrush.CenterColor = Color.FromArgb((int)(highlightColor.A * 0.35 * 1d), highlightColor);
                    glowBrush.SurroundColors = new Color[] { Color.FromArgb(0, 0xff, 0xff, 0xff) };
                    // For a path gradient, position 0 is the ellipse edge, which shows the
                    // transparent surround colour. Factor 0.8 at the midpoint brings it close to
                    // the centre colour.
                    blend = new System.Drawing.Drawing2D.Blend(3);
                    blend.Positions[0] = 0f;
                    blend.Factors[0] = 0f;
                    blend.Positions[1] = 0.5f;
                    blend.Factors[1] = 0.8f;
                    blend.Positions[2] = 1f;
                    blend.Factors[2] = 1f;
                    glowBrush.Blend = blend;
                    e.Graphics.FillRectangle(glowBrush, rect);
                }
            }
            if (!enabled)
            {
                using (SolidBrush disabledBrush = new SolidBrush(Color.FromArgb(50, ColorTable.SystemButtonPushed)))
                {
                    e.Graphics.FillRectangle(disabledBrush, rect);
                }
            }
        }
        /// <summary>
        /// Always returns a new bitmap for the caller to dispose. Empty bounds yield a 1x1 bitmap,
        /// so the caller's drawing still succeeds.
        /// </summary>
        private Image DrawGlyph(PaintEventArgs e, bool enabled, bool rotate)
        {
            Rectangle bounds = new Rectangle(0, 0, e.ClipRectangle.Width, e.ClipRectangle.Height);
            if ((bounds.Height > 0) && (bounds.Width > 0))
            {
                Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                Point center = new Point(bounds.Width / 2, bounds.Height / 2);
                // For a 15x10 rectangle the centre is (7,5), giving a downward triangle at (5,4),
                // (10,4) and (7,7).
                Point[] points = new Point[] { new Point(center.X - 2, center.Y - 1), new Point(center.X + 3, center.Y - 1), new Point(center.X, center.Y + 2) };
                using (SolidBrush glyphBrush = new SolidBrush(enabled ? ColorTable.ActiveWindowFrameBorder : ColorTable.EditorForeColorDisabled))
                {
                    graphics.FillPolygon(glyphBrush, points);
                }
                graphics.Dispose();
                if (rotate)
                {
                    // Rotating 180 degrees and then flipping horizontally amounts to a vertical
                    // flip, which turns the triangle to point up.
                    bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                return bitmap;
            }
            return new Bitmap(1, 1);
        }
    }
}

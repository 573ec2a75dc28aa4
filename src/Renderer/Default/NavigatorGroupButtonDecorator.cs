/*
 * Paints a navigator group button as a vertical caption. The background and bold text are drawn
 * horizontally onto an off-screen bitmap whose width is the control's height and whose height is
 * the control's width. The bitmap is then rotated 270 degrees so that it matches the control, and
 * copied to its top-left corner. The constructor fixes the fore color to black and the font to 11
 * points in the current family, while DrawText renders with its own bold 10-point font in that
 * fore color. Checked or hovered buttons get a ControlLight background and all others white.
 */
using System;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	internal class NavigatorGroupButtonDecorator : Decorator
    {
        #region Properties
        private Basis.Windows.Forms.Navigator.NavigatorGroupButton _Control;
        private System.Windows.Forms.ProfessionalColorTable _ColorTable;
        #endregion
        //--------------------------------------------- Constructors
        public NavigatorGroupButtonDecorator(Control control)
            : base(control)
		{
            // The as-cast gives null for any other control type, and the next lines would then
            // throw.
            this._Control = control as Basis.Windows.Forms.Navigator.NavigatorGroupButton;
            this._ColorTable = new System.Windows.Forms.ProfessionalColorTable();
            // Because this fore color and font are written onto the control itself, they override
            // any values set on it before the decorator was created.
            this._Control.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            // 全体のフォント。
            this._Control.Font = new System.Drawing.Font(this._Control.Font.FontFamily, 11);
		}
        //--------------------------------------------- Overrides
        public override bool BeforePaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Height and width are swapped on purpose: a control 28 wide and 160 tall gets a 160
            // by 28 bitmap, where the text can be laid out horizontally.
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0, 0, this._Control.Height, this._Control.Width);

            // A new bitmap on every paint, disposed once it is drawn.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(bounds.Width, bounds.Height);
            // Checked and hovered share the same highlight; there is no separate pressed color
            // here.
            System.Drawing.Color colorStart = this._Control.Checked || this._Control.Hovered ? System.Drawing.SystemColors.ControlLight : System.Drawing.Color.FromArgb(255, 255, 255);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                // Antialiasing applies only to this bitmap's Graphics, not to the control's,
                // because text and fill are drawn off-screen.
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(colorStart))
                {
                    g.FillRectangle(sb, bounds);
                }
                if (!string.IsNullOrEmpty(this._Control.Text))
                {
                    // The text rectangle is the unrotated bitmap area, so TextAlign is applied
                    // before rotation; after the turn, text aligned to the left of the bitmap lies
                    // along the control's bottom edge.
                    this.DrawText(new System.Windows.Forms.PaintEventArgs(g, bounds));
                }
            }
            // Rotating 270 degrees clockwise turns the 160 by 28 bitmap back into 28 by 160, so
            // the text reads from bottom to top.
            bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
            // Drawn unscaled at the origin, so the rotated bitmap covers exactly the control's
            // width and height.
            e.Graphics.DrawImageUnscaled(bmp, new System.Drawing.Point(0, 0));
            bmp.Dispose();
            return true;
        }

        #region private methods
        private void DrawText(System.Windows.Forms.PaintEventArgs e)
        {
            // This is the whole unrotated bitmap area, because BeforePaint passes the full bounds.
            System.Drawing.Rectangle invalidated = new System.Drawing.Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);

            TextFormatFlags flags;

            // The same alignment-to-flags mapping as in the button decorator: Top and left by
            // default, with VerticalCenter, Bottom, HorizontalCenter and Right added as needed,
            // RightToLeft added for RightToLeft.Yes, and WordEllipsis always.
            System.Drawing.ContentAlignment effectiveAlign = this.GetAdjustedTextAlignment(this._Control.TextAlign);
            if (effectiveAlign == System.Drawing.ContentAlignment.TopLeft)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.MiddleLeft)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.BottomLeft)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.TopCenter)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.MiddleCenter)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.BottomCenter)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.TopRight)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
                }
            }
            else if (effectiveAlign == System.Drawing.ContentAlignment.MiddleRight)
            {
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                }
            }
            else
            {
                // Covers BottomRight and any alignment value not matched above.
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
                }
            }

            // A temporary bold 10-point font in the control's font family, used instead of the
            // control's 11-point font and disposed right after the text is drawn.
            using (System.Drawing.Font boldFont = new System.Drawing.Font(this._Control.Font.Name, 10, System.Drawing.FontStyle.Bold))
            {
                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, this._Control.Text, boldFont, invalidated, this._Control.ForeColor, flags);
            }
        }
        #endregion
    }
}

/*
 * Paints a navigator button as a vertical gradient with an outline, a separator line along its top
 * and, when disabled, a translucent overlay, and then draws an optional 24-pixel image and the
 * button text over it. BeforePaint runs the steps in order. PaintCommandBackground picks colors
 * from the ProfessionalColorTable made in the constructor, according to whether the button is
 * enabled, pressed or checked, and hovered. DrawImage places the image by ImageAlign. DrawText
 * turns TextAlign and RightToLeft into TextRenderer flags and chooses a text color from the same
 * state. The background has to go first because the image and text are drawn on top of it.
 */
using System;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	internal class NavigatorButtonDecorator : Decorator
	{
        #region Constants
        private const int SPLIT_WIDTH = 3;
        #endregion
        //--------------------------------------------- Declare

        #region Properties
        private Basis.Windows.Forms.Navigator.NavigatorButton _Control;
        private System.Windows.Forms.ProfessionalColorTable _ColorTable;
        #endregion
        //--------------------------------------------- Constructors
        public NavigatorButtonDecorator(Control control)
            : base(control)
		{
			// The as-cast leaves the field null when the control is not a NavigatorButton, and
			// every paint method reads it without a check, so this decorator must only be built
			// for NavigatorButton instances.
			this._Control = control as Basis.Windows.Forms.Navigator.NavigatorButton;
			// One color table per decorator; PaintCommandBackground reads its gradient, pressed
			// and selected colors on every paint.
			this._ColorTable = new System.Windows.Forms.ProfessionalColorTable();
		}
        //--------------------------------------------- Overrides
        public override bool BeforePaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Uses the full client rectangle rather than e.ClipRectangle, so the gradient and
            // outline always cover the whole button even when only part of it was invalidated.
            System.Windows.Forms.PaintEventArgs args = new System.Windows.Forms.PaintEventArgs(e.Graphics, this._Control.ClientRectangle);
            // Checked is passed together with Pressed, so a checked button keeps the pressed
            // gradient after the mouse is released.
            this.PaintCommandBackground(args, this._Control.Enabled, this._Control.Pressed || this._Control.Checked, this._Control.Hovered);
            if (this._Control.Image != null)
            {
                // DrawImage gets the original arguments because it positions the image from the
                // control's Width and Height, not from the clip rectangle.
                this.DrawImage(e);
                // When an image is present, the text area starts 36 pixels further right and is 36
                // pixels narrower, whatever ImageAlign is; for a 200-pixel-wide button the text
                // box becomes x 36, width 164.
                args = new System.Windows.Forms.PaintEventArgs(e.Graphics, new System.Drawing.Rectangle(args.ClipRectangle.Left + 36, args.ClipRectangle.Top, args.ClipRectangle.Width - 36, args.ClipRectangle.Height));
            }
            // Null or empty text draws nothing, so an image-only button still paints.
            if (!string.IsNullOrEmpty(this._Control.Text))
            {
                this.DrawText(args);
            }
            return true;
        }
        //--------------------------------------------- Methods

        private void PaintCommandBackground(System.Windows.Forms.PaintEventArgs e, bool enabled, bool pressed, bool hovered)
        {
            // These resting colors are kept when the button is disabled, or enabled but neither
            // pressed nor hovered.
            System.Drawing.Color topStart = this._ColorTable.ToolStripGradientBegin;
            System.Drawing.Color bottomEnd = this._ColorTable.ToolStripGradientEnd;
            if (enabled)
            {
                // Pressed takes precedence over hover. In both active states the top takes the
                // table's End color and the bottom its Begin color.
                if (!pressed && hovered)
                {
                    topStart = this._ColorTable.ButtonSelectedGradientEnd;
                    bottomEnd = this._ColorTable.ButtonSelectedGradientBegin;
                }
                else if (pressed)
                {
                    topStart = this._ColorTable.ButtonPressedGradientEnd;
                    bottomEnd = this._ColorTable.ButtonPressedGradientBegin;
                }
            }
            System.Drawing.Rectangle border = e.ClipRectangle;
            // Rebuilding each color with its own alpha keeps the table's transparency at both ends
            // of the gradient.
            System.Drawing.Color topColor = System.Drawing.Color.FromArgb(topStart.A, topStart);
            System.Drawing.Color endColor = System.Drawing.Color.FromArgb(bottomEnd.A, bottomEnd);
            using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(border, topColor, endColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, border);
            }
            // The outline uses the bottom color at 35 percent of its alpha; an opaque color with A
            // 255 gives (int)(89.25), which is 89.
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb((int)(bottomEnd.A * 0.35), bottomEnd)))
            {
                // Drawn after the fill so the outline, from the points GetPointsFromRectangle
                // gives for the same rectangle, stays visible.
                e.Graphics.DrawPolygon(pen, this.GetPointsFromRectangle(border));
            }
            using (System.Drawing.Pen borderPen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark))
            {
                // The dark separator runs from x 0 to the control's full Width along y 0,
                // independent of the rectangle passed in.
                e.Graphics.DrawLine(borderPen, 0, 0, this._Control.Width, 0);
            }
            // Drawn last, so the alpha-50 wash of ButtonPressedBorder dims the fill, outline and
            // separator alike.
            if (!enabled)
            {
                using (System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(50, this._ColorTable.ButtonPressedBorder)))
                {
                    e.Graphics.FillRectangle(sb, border);
                }
            }

        }

        private void DrawImage(System.Windows.Forms.PaintEventArgs e)
        {
            // offset is half of size, so subtracting it from a midpoint centers the 24-pixel box:
            // for Height 40 the top is 20 - 12 = 8.
            Int32 size = 24;
            Int32 offset = 12;
            Int32 padding = 6;
            // Left edge 0 and centered vertically; this value stays only if ImageAlign matches
            // none of the nine cases below.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, (this._Control.Height / 2) - offset, size, size);
            switch (this._Control.ImageAlign)
            {
                // Center alignments subtract offset from the midpoint, left ones inset by padding
                // (6 pixels), and right and bottom ones sit flush against the edge at Width - 24
                // or Height - 24.
                case System.Drawing.ContentAlignment.BottomCenter:
                    rect = new System.Drawing.Rectangle((this._Control.Width / 2) - offset, this._Control.Height - size, size, size);
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    rect = new System.Drawing.Rectangle(padding, this._Control.Height - size, size, size);
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    rect = new System.Drawing.Rectangle(this._Control.Width - size, this._Control.Height - size, size, size);
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    rect = new System.Drawing.Rectangle((this._Control.Width / 2) - offset, (this._Control.Height / 2) - offset, size, size);
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    rect = new System.Drawing.Rectangle(padding, (this._Control.Height / 2) - offset, size, size);
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    rect = new System.Drawing.Rectangle(this._Control.Width - size, (this._Control.Height / 2) - offset, size, size);
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    rect = new System.Drawing.Rectangle((this._Control.Width / 2) - offset, 0, size, size);
                    break;
                case System.Drawing.ContentAlignment.TopLeft:
                    rect = new System.Drawing.Rectangle(padding, 0, size, size);
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    rect = new System.Drawing.Rectangle(this._Control.Width - size, 0, size, size);
                    break;
            }
            // The image is scaled into the 24 by 24 rectangle whatever its own size.
            e.Graphics.DrawImage(this._Control.Image, rect);
        }

        private void DrawText(System.Windows.Forms.PaintEventArgs e)
        {
            // For this class the rectangle is the one BeforePaint built, already shifted past the
            // image when there is one.
            System.Drawing.Rectangle invalidated = new System.Drawing.Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);

            TextFormatFlags flags;

            // The branches below map the adjusted alignment to flags: Top and left are the
            // defaults, VerticalCenter and Bottom set the vertical position, and HorizontalCenter
            // and Right set the horizontal one. RightToLeft.Yes adds TextFormatFlags.RightToLeft,
            // and every branch adds WordEllipsis so that overlong text ends in an ellipsis.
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
                // The final branch handles BottomRight and any alignment value not matched above.
                if (this._Control.RightToLeft == RightToLeft.Yes)
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                }
                else
                {
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
                }
            }

            // Text is black by default and HighlightText when the button is enabled and pressed or
            // checked; hovering alone keeps it black. The two ifs never both apply, because the
            // first needs Enabled true and the second needs it false.
            System.Drawing.Color foreColor = System.Drawing.Color.FromArgb(0, 0, 0);
            if (this._Control.Enabled)
            {
                if (this._Control.Pressed || this._Control.Checked)
                {
                    // 選択部分の文字色
                    foreColor = System.Drawing.SystemColors.HighlightText;
                }
            }
            // A disabled button always gets the light gray (211, 211, 211), whatever its pressed
            // or checked state.
            if (!this._Control.Enabled)
            {
                // 使用不能時の文字色
                foreColor = System.Drawing.Color.FromArgb(211, 211, 211);
            }

            // Drawn with the control's own font inside the computed rectangle.
            System.Windows.Forms.TextRenderer.DrawText(e.Graphics, this._Control.Text, this._Control.Font, invalidated, foreColor, flags);
        }
    }
}

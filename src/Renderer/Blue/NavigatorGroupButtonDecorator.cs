/*
 * Paints a navigator group button as a vertical tab. The background and text are drawn upright
 * onto a bitmap whose width and height are swapped. The bitmap is then rotated 270 degrees and
 * copied onto the control, so the text reads from bottom to top. The back color depends on Checked
 * or Hovered, and DrawText turns TextAlign (after the base class adjusts it) and RightToLeft into
 * TextRenderer flags.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class NavigatorGroupButtonDecorator : Decorator
    {
		private NavigatorGroupButton _Control;

        public NavigatorGroupButtonDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            this._Control = control as NavigatorGroupButton;
            // Sets an 11-point font in the control's family and the table's fore color. DrawText
            // later uses only the family name and the fore color.
            this._Control.Font = new System.Drawing.Font(_Control.Font.Name, 11);
            this._Control.ForeColor = ColorTable.ButtonForeColor;
        }

        public override bool BeforePaint(PaintEventArgs e)
        {
            // Width and height are swapped so the bitmap is built lying on its side. For example,
            // a 30-wide, 200-tall button gives a 200-by-30 bitmap, which becomes 30 by 200 after
            // rotation.
            Rectangle rect = new Rectangle(0, 0, _Control.Height, _Control.Width);

            Bitmap bitmap = new Bitmap(rect.Width, rect.Height);

            // Checked or hovered buttons take EditorBackColor; all other buttons take
            // EditorActiveBackColor.
            var backColor = _Control.Checked || _Control.Hovered
                ? ColorTable.EditorBackColor
                : ColorTable.EditorActiveBackColor;

            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Anti-aliasing is set on the bitmap's Graphics, because that Graphics, not the
                // control's, receives the text.
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                using (SolidBrush backgroundBrush = new SolidBrush(backColor))
                {
                    graphics.FillRectangle(backgroundBrush, rect);
                }

                if (!String.IsNullOrEmpty(this._Control.Text))
                {
                    this.DrawText(new PaintEventArgs(graphics, rect));
                }
            }

            // Rotate270FlipNone turns the upright layout a quarter turn counterclockwise, so the
            // start of the text ends up at the bottom.
            bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
            // Drawn unscaled at the origin, because the rotated size already matches the control.
            e.Graphics.DrawImageUnscaled(bitmap, new Point(0, 0));
            bitmap.Dispose();


            return true;
        }

        private void DrawText(PaintEventArgs e)
        {
            // Copies the clip rectangle, which here covers the whole bitmap.
            Rectangle rect = new Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);

            TextFormatFlags formatFlags;

            // The branches below test the result of the base class's GetAdjustedTextAlignment, not
            // TextAlign directly.
            ContentAlignment actual = base.GetAdjustedTextAlignment(this._Control.TextAlign);
			
			// Each alignment maps to a vertical flag (none for top, VerticalCenter, or Bottom) and
			// a horizontal flag (none for left, HorizontalCenter, or Right). RightToLeft is added
			// when the control is right-to-left, and WordEllipsis is always added.
			if (actual == ContentAlignment.TopLeft)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.MiddleLeft)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.BottomLeft)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.Bottom | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.Bottom | TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.TopCenter)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.MiddleCenter)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.BottomCenter)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.TopRight)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
				}
			}
			else if (actual == ContentAlignment.MiddleRight)
			{
				if (this._Control.RightToLeft == RightToLeft.Yes)
				{
					formatFlags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				}
				else
				{
					formatFlags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				}
			}
			else if (this._Control.RightToLeft == RightToLeft.Yes)
			{
				formatFlags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
			}
			else
			{
				formatFlags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
			}

            // Text is always drawn at 10 points bold in the control's font family and its
            // ForeColor.
            using (Font textFont = new Font(_Control.Font.Name, 10, System.Drawing.FontStyle.Bold))
            {                
                TextRenderer.DrawText(e.Graphics, _Control.Text, textFont, rect, _Control.ForeColor, formatFlags);
            }
        }

    }
}

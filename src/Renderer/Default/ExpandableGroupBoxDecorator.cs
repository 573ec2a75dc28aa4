/*
 * Styles an expandable group box with a white background, padding that matches its border sides,
 * and its own layout engine and renderer for its item strip. While the box is vertical and
 * collapsed, the title is drawn into an off-screen bitmap whose width and height are swapped. That
 * bitmap is rotated a quarter turn toward the docked edge and copied onto the display area. Border
 * lines are drawn after the title. The size and border-side events subscribed in the constructor
 * are detached in Dispose.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms.Renderer.Default
{
    internal class ExpandableGroupBoxDecorator : Decorator
    {
        private ExpandableGroupBox _Control;
            

        public ExpandableGroupBoxDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            _Control = control as ExpandableGroupBox;
            // Alpha 255 with every channel at 255 is opaque white. The same color later fills the
            // off-screen bitmap behind the rotated text.
            _Control.BackColor = Color.FromArgb(255, 255, 255, 255);
            // A resize invalidates the whole control so the rotated title and the border lines are
            // repainted at the new size.
            _Control.SizeChanged += new EventHandler(Control_SizeChanged);
            _Control.BorderSidesChanged += new EventHandler(Control_BorderSidesChanged);
            SetPadding();

            // The engine and renderer are assigned before the forced layout, so item positions
            // come from ExpandableGroupBoxLayoutEngine and not the strip's default engine.
            _Control.Strip.Engine = new ExpandableGroupBoxLayoutEngine(_Control.Strip, _Control);
            _Control.Strip.Renderer = new ExpandableGroupBoxRenderer(_Control.Strip);
            _Control.Strip.PerformLayout();
        }
        
        public override void Dispose()
        {
            // Removing a new delegate instance still detaches the handler, because delegate
            // removal matches on target and method.
            _Control.SizeChanged -= new EventHandler(Control_SizeChanged);
            _Control.BorderSidesChanged -= new EventHandler(Control_BorderSidesChanged);
            base.Dispose();
        }

        void Control_SizeChanged(object sender, EventArgs e)
        {
            _Control.Invalidate();
        }

        void Control_BorderSidesChanged(object sender, EventArgs e)
        {
            SetPadding();
        }

        public override void AfterPaintBackground(PaintEventArgs e)
        {
            // Only a vertical, collapsed box gets a rotated title. In every other state just the
            // border lines are drawn.
            if (_Control.Direction == ExpandableGroubBoxDirections.Vertical && _Control.Expanded == false)
            {
                // Width and height are swapped because the bitmap is rotated 90 degrees before it
                // is drawn. A 24 by 200 display rectangle gives a 200 by 24 bitmap, which covers
                // 24 by 200 again after rotation.
                Bitmap bmp = new Bitmap(_Control.DisplayRectangle.Height, _Control.DisplayRectangle.Width);

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    // A new bitmap starts transparent, so it is filled with the back color first
                    // to give the anti-aliased text edges a matching color to blend with.
                    using (SolidBrush solidBrush = new SolidBrush(_Control.BackColor))
                    {
                        g.FillRectangle(solidBrush, new Rectangle(0, 0, bmp.Width, bmp.Height));
                    }

                    string text;

                    // The current group's text is shown when there is one; otherwise the box's own
                    // text is shown.
                    if (_Control.CurrentGroup == null)
                        text = _Control.Text;
                    else
                        text = _Control.CurrentGroup.Text;

                    if (!string.IsNullOrEmpty(text))
                        DrawText(
                            new PaintEventArgs(g, new Rectangle(0, 0, bmp.Width, bmp.Height - 2)),
                            text);
                }

                // Docked right, the bitmap turns clockwise so the text reads top to bottom. Any
                // other dock turns it counterclockwise so it reads bottom to top.
                bmp.RotateFlip(_Control.Dock == DockStyle.Right ? RotateFlipType.Rotate90FlipNone : RotateFlipType.Rotate270FlipNone);
                

                // The rotated bitmap is drawn at its own pixel size at the display rectangle's
                // origin, with no scaling.
                e.Graphics.DrawImageUnscaled(bmp, _Control.DisplayRectangle.Location);
                bmp.Dispose();
            }
            

            // Borders are drawn last so they stay on top of the rotated title. The right and
            // bottom lines sit at Width - 1 and Height - 1 so they remain inside the control.
            using (Pen borderPen = new Pen(SystemColors.ControlDark))
            {
                if ((_Control.BorderSides & Border3DSide.Left) == Border3DSide.Left)
                    e.Graphics.DrawLine(borderPen, 0, 0, 0, _Control.Height);

                if ((_Control.BorderSides & Border3DSide.Right) == Border3DSide.Right)
                    e.Graphics.DrawLine(borderPen, _Control.Width - 1, 0, _Control.Width - 1, _Control.Height);
                
                if ((_Control.BorderSides & Border3DSide.Top) == Border3DSide.Top)
                    e.Graphics.DrawLine(borderPen, 0, 0, _Control.Width, 0);
                
                if ((_Control.BorderSides & Border3DSide.Bottom) == Border3DSide.Bottom)
                    e.Graphics.DrawLine(borderPen, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
            }
        }

        private void DrawText(PaintEventArgs e, string text)
        {
            Rectangle rect = new Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);

            TextFormatFlags flags;
            // The alignment returned for MiddleCenter picks one of the nine flag sets below.
            ContentAlignment alignment = GetAdjustedTextAlignment(ContentAlignment.MiddleCenter);

            // Each branch turns one ContentAlignment into horizontal and vertical flags, and adds
            // RightToLeft when the control is right-to-left. WordEllipsis is present in every
            // branch, so text too long for the rectangle ends with an ellipsis.
            if (alignment == ContentAlignment.TopLeft)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.MiddleLeft)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.BottomLeft)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.TopCenter)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.MiddleCenter)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft |
                        TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.BottomCenter)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft
                        | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.TopRight)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
            }
            else if (alignment == ContentAlignment.MiddleRight)
            {
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter
                        | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            }
            else
            {
                // The final branch covers BottomRight and any other value with bottom and right
                // flags.
                if (_Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
            }

            // A 10 point bold font in the control's font family is built for each draw and then
            // disposed. The control's own font size therefore has no effect on the rotated title.
            using ( Font newFont =
                    new Font(_Control.Font.Name, 10, FontStyle.Bold))
            {
                // Drawn with the font itself: Mono cannot build a font from a GDI handle.
                TextRenderer.DrawText(e.Graphics, text, newFont, rect, _Control.ForeColor, flags);
            }
        }

        private void SetPadding()
        {
            // Each side with a border line gets one pixel of padding so child content does not
            // cover that line. Sides without a border keep zero.
            Padding p = new Padding(0);

            if ((_Control.BorderSides & Border3DSide.Left) == Border3DSide.Left)
                p.Left = 1;

            if ((_Control.BorderSides & Border3DSide.Right) == Border3DSide.Right)
                p.Right = 1;

            if ((_Control.BorderSides & Border3DSide.Top) == Border3DSide.Top)
                p.Top = 1;

            if ((_Control.BorderSides & Border3DSide.Bottom) == Border3DSide.Bottom)
                p.Bottom = 1;

            // This runs again on every BorderSidesChanged, so the padding follows the current
            // border sides.
            _Control.Padding = p;
        }
    }
}

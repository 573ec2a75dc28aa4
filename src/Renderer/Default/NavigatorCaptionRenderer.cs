/*
 * Renders a navigator caption strip with colors from a supplied ProfessionalColorTable. The strip
 * background is a vertical gradient, with an optional 16 by 16 image at the leading edge, bold
 * title text while expanded and a bottom border line. A button gets a background only while it is
 * pressed, checked or hovered; PaintCommandBackground paints it as a gradient with a faint
 * outline. Item images are centred at 16 by 16.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms.Renderer.Default
{
    internal class NavigatorCaptionRenderer : ToolStripRenderer
    {
        private const int SPLIT_WIDTH = 3;
        private Basis.Windows.Forms.Navigator.NavigatorCaption _Control;
        private ProfessionalColorTable _ColorTable;

        public NavigatorCaptionRenderer(Basis.Windows.Forms.Navigator.NavigatorCaption control, ProfessionalColorTable colorTable)
        {
            _Control = control;
            _ColorTable = colorTable;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // The caption image is always drawn at 16 by 16, whatever the size of its source.
            Size imageSize = new Size(16, 16);
            Pen borderPen = new Pen(_ColorTable.MenuBorder);

            // Main Gradient
            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                    _Control.ClientRectangle,
                                    _ColorTable.ToolStripGradientBegin,
                                    _ColorTable.ToolStripGradientEnd,
                                    90)) // vertical
            {
                e.Graphics.FillRectangle(brush, _Control.ClientRectangle);
            }

            if (_Control.Image != null)
            {
                // The image is centred vertically; a 24 pixel high caption places it at y 4.
                int imageLocationY = (_Control.Height - imageSize.Height) / 2;

                // Right-to-left places the image near the right edge, leaving SPLIT_WIDTH plus two
                // pixels: a width of 200 gives x 200 - 16 - 3 - 2 = 179. Left-to-right uses a
                // fixed x of 5.
                if (_Control.RightToLeft == RightToLeft.Yes)
                    e.Graphics.DrawImage(_Control.Image, new Rectangle(new Point(_Control.Width - imageSize.Width - SPLIT_WIDTH - 2, imageLocationY), imageSize));
                else
                    e.Graphics.DrawImage(_Control.Image, new Rectangle(new Point(5, imageLocationY), imageSize));
            }

            // The title is drawn only while the caption is expanded.
            if (_Control.Expanded)
            {
                Rectangle textBounds = _Control.ClientRectangle;
                TextFormatFlags textFormat = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                using (Font newFont = 
                    new Font(_Control.Font.Name, 10, FontStyle.Bold))
                {
                    // The text width shrinks by the item count plus the first item's width, so
                    // this path expects at least one item. For example, three items with a 22 wide
                    // first item remove 25 pixels.
                    textBounds.Width -= (_Control.Items.Count + _Control.Items[0].Width);
                    TextRenderer.DrawText(e.Graphics, _Control.Text, newFont, textBounds, SystemColors.ControlText, textFormat);
                }
                
                
            }

            // The bottom border runs across the last pixel row.
            e.Graphics.DrawLine(borderPen, 0, _Control.Height - 1, _Control.Width - 1, _Control.Height - 1);
            borderPen.Dispose();
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // The paint area starts at 0,0 in the item's graphics and spans the item's width and
            // the whole strip's height.
            PaintEventArgs args = new PaintEventArgs(e.Graphics, new Rectangle(0, 0, e.Item.Width, e.ToolStrip.Height));

            // The as cast gives null for items that are not ToolStripButton, and the next line
            // then throws, so every item rendered here is expected to be a button.
            ToolStripButton button = e.Item as ToolStripButton;
            if (button.Pressed || button.Checked || button.Selected)
            {
                // Enabled is always passed as true and drawBorder as false. Checked counts as
                // pressed, so checked buttons get the pressed look.
                PaintCommandBackground(args, true, button.Pressed || button.Checked, button.Selected, false);
            }
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Centres a 16 by 16 image in the item; a 24 by 22 item places it at 4,3.
            Rectangle imageRectangle = new Rectangle((e.Item.Width - 16) / 2, (e.Item.Height - 16) / 2, 16, 16);
            base.OnRenderItemImage(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, imageRectangle));
        }

        private ProfessionalColorTable ColorTable
        {
            get { return _ColorTable; }
        }

        #region Paint Methods

        /// <summary>
        /// Starts from the strip gradient colors. When enabled, a hovered button that is not
        /// pressed takes the selected gradient, and a pressed button takes the pressed gradient.
        /// Both take their colors with begin and end in reverse order. The fill is followed by an
        /// outline, an optional top line, and a tint when disabled.
        /// </summary>
        private void PaintCommandBackground(PaintEventArgs e, bool enabled, bool pressed,
            bool hovered, bool drawBorder)
        {
            // first draw the filled background
            Color gradientBegin = _ColorTable.ToolStripGradientBegin,
                  gradientEnd = _ColorTable.ToolStripGradientEnd;

            if (enabled)
            {
                if (!pressed && hovered)
                {
                    gradientBegin = _ColorTable.ButtonSelectedGradientEnd;
                    gradientEnd = _ColorTable.ButtonSelectedGradientBegin;
                }
                else if (pressed)
                {
                    gradientBegin = _ColorTable.ButtonPressedGradientEnd;
                    gradientEnd = _ColorTable.ButtonPressedGradientBegin;
                }
            }
            Rectangle fillrect = e.ClipRectangle;
            Color beginColor = Color.FromArgb(gradientBegin.A, gradientBegin);
            Color endColor = Color.FromArgb(gradientEnd.A, gradientEnd);
            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(fillrect, beginColor, endColor,
                   System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, fillrect);
            }
            // clip plays funny, so I'm just using the rect.
            using (Pen p = new Pen(Color.FromArgb((int)(gradientEnd.A * 0.35),
                   gradientEnd)))
            {
                // The outline is the rectangle with each corner pixel cut off, as built by
                // GetPointsFromRectangle.
                e.Graphics.DrawPolygon(p, GetPointsFromRectangle(fillrect));
                if (drawBorder)
                    using (Pen borderPen = new Pen(SystemColors.ControlDark))
                        e.Graphics.DrawLine(borderPen, 0, 0, e.ClipRectangle.Width, 0);
            }
            // A disabled background is covered with the pressed-border color at alpha 50.
            if (!enabled)
            {
                using (SolidBrush shadow = new SolidBrush(Color.FromArgb(50,
                       ColorTable.ButtonPressedBorder)))
                {
                    e.Graphics.FillRectangle(shadow, fillrect);
                }
            }
        }

        #endregion

        #region GraphicsPath Helpers

        /// <summary>
        /// Eight points trace the rectangle's outline out to Right - 1 and Bottom - 1 and skip each
        /// corner pixel. For 0,0,10,10 the first two points are 1,0 and 8,0.
        /// </summary>
        private Point[] GetPointsFromRectangle(Rectangle rectangle)
        {
            return new Point[] { new Point(rectangle.X + 1, rectangle.Y),
    new Point(rectangle.Right - 2, rectangle.Y), new Point(rectangle.Right - 1, rectangle.Y + 1),
    new Point(rectangle.Right - 1, rectangle.Bottom - 2), new Point(rectangle.Right - 2, rectangle.Bottom - 1),
    new Point(rectangle.X + 1, rectangle.Bottom - 1), new Point(rectangle.X , rectangle.Bottom - 2),
    new Point(rectangle.X, rectangle.Y + 1)
   };
        }

        #endregion
    }
}

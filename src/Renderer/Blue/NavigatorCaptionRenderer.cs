/*
 * Tool strip renderer that paints the navigator caption strip: a top-to-bottom button gradient, a
 * 16-pixel icon on the leading side, the bold caption text while expanded, and a bottom frame
 * line. Item buttons get a hover or pressed gradient only while they are pressed, checked or
 * selected. Their images are centered at 16 by 16, and their text color is forced to the table's
 * button fore color. The strip background reads size, image and state from the caption control
 * given to the constructor, not from the event arguments.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer.Blue;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class NavigatorCaptionRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Extra gap kept between the right edge and the icon in right-to-left layout.
        /// </summary>
        private const int SPLIT_WIDTH = 3;

        private NavigatorCaption _Control;
        private BaseColorTable _ColorTable;

        public NavigatorCaptionRenderer(NavigatorCaption control, BaseColorTable colorTable)
        {
            this._Control = control;
            this._ColorTable = colorTable;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            Size iconSize = new Size(16, 16);

            Pen borderPen = new Pen(_ColorTable.ActiveWindowFrameBorder);

            // Paint the background
            using (LinearGradientBrush brush = new LinearGradientBrush(this._Control.ClientRectangle, _ColorTable.ButtonGradientBegin, _ColorTable.ButtonGradientEnd, 90F))
            {
                e.Graphics.FillRectangle(brush, this._Control.ClientRectangle);
            }

            if (this._Control.Image != null)
            {
                // Centers the 16-pixel icon vertically; for example, a height of 26 gives top (26
                // - 16) / 2 = 5.
                int top = (this._Control.Height - iconSize.Height) / 2;
                if (this._Control.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    // Right-to-left layout puts the icon at Width - 16 - 3 - 2; for example, a
                    // width of 200 gives x = 179. Left-to-right layout uses a fixed x of 5.
                    e.Graphics.DrawImage(this._Control.Image, 
                        new Rectangle(new Point(this._Control.Width - iconSize.Width - SPLIT_WIDTH - 2, top), iconSize));
                }
                else
                {
                    e.Graphics.DrawImage(this._Control.Image, new Rectangle(new Point(5, top), iconSize));
                }
            }

            if (this._Control.Expanded)
            {
                Rectangle textRectangle = this._Control.ClientRectangle;

                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                // The caption text uses the control's font family at 10 points bold, whatever the
                // control's own size and style are.
                using (Font textFont = new Font(_Control.Font.Name, 10, System.Drawing.FontStyle.Bold))
                {
                    // Narrows the text area by the item count plus the first item's width. Because
                    // this reads Items[0], an expanded caption needs at least one item.
                    textRectangle.Width -= (this._Control.Items.Count + this._Control.Items[0].Width);
                    TextRenderer.DrawText(e.Graphics, this._Control.Text, textFont, textRectangle, _ColorTable.ButtonForeColor, flags);
                }
            }

            // Paint a border at the bottom            
            e.Graphics.DrawLine(borderPen, 0, _Control.Height - 1, _Control.Width - 1, _Control.Height - 1);
            // Disposed by hand after its only use, rather than in a using block.
            borderPen.Dispose();

        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // The background area is the item's width by the whole strip's height, starting at the
            // item's own origin.
            PaintEventArgs newArgs = new PaintEventArgs(e.Graphics, new Rectangle(0, 0, e.Item.Width, e.ToolStrip.Height));
            // Items painted here must be ToolStripButtons; for any other item type this cast
            // yields null.
            ToolStripButton button = e.Item as ToolStripButton;

            // Clips drawing to the item-sized area so the gradient cannot spill onto neighboring
            // items.
            e.Graphics.Clip = new Region(new Rectangle(0, 0, e.Item.Width, e.ToolStrip.Height));

            if (button.Pressed || button.Checked || button.Selected)
            {                
                // Checked counts as pressed here, so a checked button shows the pressed gradient.
                // Enabled is passed as true and drawBorder as false, so neither the border nor the
                // disabled overlay is drawn from this call.
                PaintCommandBackground(newArgs, true, button.Pressed || button.Checked, button.Selected, false);
            }
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Centers a fixed 16-by-16 image box; for example, a 24-by-22 item gives the box
            // origin (4, 3).
            Rectangle bounds = new Rectangle((e.Item.Width - 16) / 2, (e.Item.Height - 16) / 2, 16, 16);
            base.OnRenderItemImage(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, bounds));

        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Replaces whatever color the item asked for before the base class draws the text.
            e.TextColor = ColorTable.ButtonForeColor;
            
            base.OnRenderItemText(e);
        }

        private BaseColorTable ColorTable
        {
            get { return _ColorTable; }
        }

        private void PaintCommandBackground(PaintEventArgs e, bool enabled, bool pressed, bool hovered, bool drawBorder)
        {
            Rectangle rect = e.ClipRectangle;

            // Nothing is painted unless pressed or hovered is set. When both are set, the pressed
            // colors win.
            if (pressed || hovered)
            {
                Color topColor = ColorTable.ButtonHoverBegin;
                Color bottomColor = ColorTable.ButtonHoverMiddleEnd;
                if (pressed)
                {
                    topColor = ColorTable.ButtonPressedGradientBegin;
                    bottomColor = ColorTable.ButtonPressedGradientEnd;
                }

                using (LinearGradientBrush b = new LinearGradientBrush(rect, topColor, bottomColor, 90F))
                {
                    e.Graphics.FillRectangle(b, rect);
                }

                if (drawBorder)
                {
                    using (Pen borderpen = new Pen(ColorTable.ActiveWindowFrameBorder))
                    {
                        e.Graphics.DrawLine(borderpen, 0, 0, e.ClipRectangle.Width, 0);
                    }
                }
                if (!enabled)
                {
                    // The disabled look is a 50-alpha wash of SystemButtonPushed laid over the
                    // gradient.
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(50, ColorTable.SystemButtonPushed)))
                    {
                        e.Graphics.FillRectangle(brush, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Returns eight points tracing the rectangle's outline with each corner cut by one pixel.
        /// They run along the top, down the right side, along the bottom and up the left side.
        /// </summary>
        private Point[] GetPointsFromRectangle(Rectangle rectangle)
        {
            return new Point[]{
                new Point(rectangle.X + 1, rectangle.Y),
                new Point(rectangle.Right - 2, rectangle.Y),
                new Point(rectangle.Right - 1, rectangle.Y + 1),
                new Point(rectangle.Right - 1, rectangle.Bottom - 2),
                new Point(rectangle.Right - 2, rectangle.Bottom - 1),
                new Point(rectangle.X + 1, rectangle.Bottom - 1),
                new Point(rectangle.X, rectangle.Bottom - 2),
                new Point(rectangle.X, rectangle.Y + 1)
            };

        }

    }

}

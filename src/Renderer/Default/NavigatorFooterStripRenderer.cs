/*
 * Renders the navigator footer strip with the same gradient, outline and disabled scheme as the
 * button decorator, using the ProfessionalColorTable passed to the constructor. The strip
 * background is painted in its resting state with a separator along its top. Button backgrounds
 * are painted only while a button is pressed, checked or selected, so idle buttons show the strip
 * beneath them. Item images are centered in a 16-pixel square.
 */
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
    internal class NavigatorFooterStripRenderer : ToolStripRenderer
    {
        private System.Windows.Forms.ProfessionalColorTable _ColorTable;
        public NavigatorFooterStripRenderer(System.Windows.Forms.ProfessionalColorTable colorTable)
        {
            this._ColorTable = colorTable;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            System.Windows.Forms.PaintEventArgs args = new System.Windows.Forms.PaintEventArgs(e.Graphics, e.ToolStrip.ClientRectangle);
            // The whole strip is treated as enabled, not pressed and not hovered, so it always
            // gets the resting gradient plus the top border line.
            this.PaintCommandBackground(args, true, false, false, true);
		}

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // The button rectangle spans the item's width but the strip's full height, so a
            // highlighted button fills the strip top to bottom.
            System.Windows.Forms.PaintEventArgs args = new System.Windows.Forms.PaintEventArgs(e.Graphics, new System.Drawing.Rectangle(0, 0, e.Item.Width, e.ToolStrip.Height));
            // Items reaching this method are expected to be ToolStripButton; for any other item
            // the as-cast yields null and reading Pressed throws.
            ToolStripButton button = e.Item as ToolStripButton;
            // Idle buttons paint nothing here, leaving the strip background visible.
            if (button.Pressed || button.Checked || button.Selected)
            {
                // Selected is passed as hovered; since pressed takes precedence in
                // PaintCommandBackground, a checked button that is also selected shows the pressed
                // colors.
                this.PaintCommandBackground(args, true, button.Pressed || button.Checked, button.Selected, false);
            }
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Centers a 16 by 16 box in the item: an item 40 wide and 30 high gives (12, 7).
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle((e.Item.Width - 16) / 2, (e.Item.Height - 16) / 2, 16, 16);
            // The base renderer receives new arguments carrying this rectangle, so it draws the
            // image there instead of at the default image rectangle.
            base.OnRenderItemImage(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, rect));
        }

        #region Propert
        /// <summary>
        /// Gets the color table.
        /// </summary>
        /// <value>The color table.</value>
        private System.Windows.Forms.ProfessionalColorTable ColorTable
        {
            get
            {
                return _ColorTable;
            }
        }
        #endregion

        private void PaintCommandBackground(System.Windows.Forms.PaintEventArgs e, bool enabled, bool pressed, bool hovered, bool drawBorder)
        {
            System.Drawing.Color topStart = this._ColorTable.ToolStripGradientBegin;
            System.Drawing.Color bottomEnd = this._ColorTable.ToolStripGradientEnd;
            if (enabled)
            {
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
            System.Drawing.Color topColor = System.Drawing.Color.FromArgb(topStart.A, topStart);
            System.Drawing.Color endColor = System.Drawing.Color.FromArgb(bottomEnd.A, bottomEnd);
            using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(border, topColor, endColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, border);
            }
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb((int)(bottomEnd.A * 0.35), bottomEnd)))
            {
                e.Graphics.DrawPolygon(pen, this.GetPointsFromRectangle(border));
            }
            // Only the strip background asks for the border. The line spans from x 0 to the
            // rectangle's width at y 0, so it assumes a rectangle whose origin is 0, 0.
            if (drawBorder)
            {
                using (System.Drawing.Pen borderPen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark))
                {
                    e.Graphics.DrawLine(borderPen, 0, 0, e.ClipRectangle.Width, 0);
                }
            }
            if (!enabled)
            {
                using (System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(50, this._ColorTable.ButtonPressedBorder)))
                {
                    e.Graphics.FillRectangle(sb, border);
                }
            }

        }
        private System.Drawing.Point[] GetPointsFromRectangle(System.Drawing.Rectangle rectangle)
        {
            // Traces the rectangle with each corner cut by one pixel, staying inside Right - 1 and
            // Bottom - 1; for (0, 0, 10, 5) the points are (1,0), (8,0), (9,1), (9,3), (8,4),
            // (1,4), (0,3), (0,1).
            return new System.Drawing.Point[] { new System.Drawing.Point(rectangle.X + 1, rectangle.Y), new System.Drawing.Point(rectangle.Right - 2, rectangle.Y), new System.Drawing.Point(rectangle.Right - 1, rectangle.Y + 1), new System.Drawing.Point(rectangle.Right - 1, rectangle.Bottom - 2), new System.Drawing.Point(rectangle.Right - 2, rectangle.Bottom - 1), new System.Drawing.Point(rectangle.X + 1, rectangle.Bottom - 1), new System.Drawing.Point(rectangle.X, rectangle.Bottom - 2), new System.Drawing.Point(rectangle.X, rectangle.Y + 1) };
        }
    }
}

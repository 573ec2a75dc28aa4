/*
 * Themes the outlook navigator. It sets a white back color and installs a
 * NavigatorFooterStripRenderer that paints with this decorator. After the background is painted,
 * it draws a frame by filling the client area with the border color and then the display rectangle
 * with the back color.
 */
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class OutlookNavigatorDecorator : Decorator
    {
		private OutlookNavigator _Control;

        public OutlookNavigatorDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            this._Control = control as OutlookNavigator;
            this._Control.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            // Passes this decorator so the footer renderer can call PaintGradientBack on it.
            this._Control.FooterStrip.Renderer = new NavigatorFooterStripRenderer(this, this.ColorTable);
        }

        public override void AfterPaintBackground(PaintEventArgs e)
        {
            using (SolidBrush borderBrush = new SolidBrush(ColorTable.ActiveWindowFrameBorder))
            {
                // Any part of the client area outside DisplayRectangle stays in the border color
                // and forms the frame. This fill must come before the back-color fill, or the back
                // color would be covered.
                e.Graphics.FillRectangle(borderBrush, _Control.ClientRectangle);
            }

            Rectangle displayRect = _Control.DisplayRectangle;
            using (SolidBrush backBrush = new SolidBrush(_Control.BackColor))
            {
                e.Graphics.FillRectangle(backBrush, displayRect);
            }            
        }
    }
}

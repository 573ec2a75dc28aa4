/*
 * Gives the Outlook-style navigator a white back color and a footer-strip renderer when the
 * decorator is built. After the background is painted, the whole client area is filled with the
 * menu-border color and then the display rectangle with the back color, so any margin between the
 * two shows as a border.
 */
using System.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Default
{
	internal class OutlookNavigatorDecorator : Decorator
    {
        private OutlookNavigator _Control;
        public OutlookNavigatorDecorator(Control control)
            : base(control)
        {
            this._Control = control as OutlookNavigator;
            this._Control.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._Control.FooterStrip.Renderer = new NavigatorFooterStripRenderer(new System.Windows.Forms.ProfessionalColorTable());
        }

        public override void AfterPaintBackground(PaintEventArgs e)
        {
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(new System.Windows.Forms.ProfessionalColorTable().MenuBorder))
            {
                // This fill must come first; painting the display rectangle afterwards covers all
                // but the margin around it.
                e.Graphics.FillRectangle(brush, this._Control.ClientRectangle);
            }
            var rect = this._Control.DisplayRectangle;
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this._Control.BackColor))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }
    }
}

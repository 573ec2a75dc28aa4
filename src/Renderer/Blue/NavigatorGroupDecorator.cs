/*
 * In BeforePaint, fills a navigator group's display rectangle with opaque white; nothing outside
 * that rectangle is touched.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class NavigatorGroupDecorator : Decorator
    {
		private NavigatorGroup _Control;

        public NavigatorGroupDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {            
            this._Control = control as NavigatorGroup;
        }

        public override bool BeforePaint(PaintEventArgs e)
        {
            // The color is a fixed white with full alpha rather than a value taken from the color
            // table.
            using (SolidBrush backBrush = new SolidBrush(Color.FromArgb(255, 255, 255)))
            {
                e.Graphics.FillRectangle(backBrush, this._Control.DisplayRectangle);
            }

            return true;
        }


    }
}

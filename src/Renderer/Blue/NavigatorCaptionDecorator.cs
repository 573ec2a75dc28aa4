/*
 * Binds a NavigatorCaption to the blue theme by installing a NavigatorCaptionRenderer built from
 * this decorator's color table. All caption painting then goes through that tool strip renderer,
 * and the decorator overrides no paint hooks.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class NavigatorCaptionDecorator : Decorator
    {
        NavigatorCaption _Control;

        public NavigatorCaptionDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            _Control = control as NavigatorCaption;

            _Control.Renderer = new NavigatorCaptionRenderer(_Control, ColorTable);
        }
    }
}

/*
 * Gives a navigator caption a NavigatorCaptionRenderer built on a new ProfessionalColorTable when
 * the decorator is created, and adds no painting of its own.
 */
using System.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Default
{
	internal class NavigatorCaptionDecorator : Decorator
    {
        private NavigatorCaption _Control;
        public NavigatorCaptionDecorator(Control control)
            : base(control)
        {
            // A control that is not a NavigatorCaption leaves the field null, and the next line
            // would then throw.
            this._Control = control as NavigatorCaption;
            this._Control.Renderer = new NavigatorCaptionRenderer(this._Control, new System.Windows.Forms.ProfessionalColorTable());
        }
    }
}

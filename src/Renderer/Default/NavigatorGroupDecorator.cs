/*
 * Paints the navigator group's display area solid white before its content, leaving any part of
 * the client area outside DisplayRectangle untouched.
 */
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	internal class NavigatorGroupDecorator : Decorator
    {
        #region Properties
        private Basis.Windows.Forms.Navigator.NavigatorGroup _Control;
        #endregion
        //--------------------------------------------- Constructors
        public NavigatorGroupDecorator(Control control)
            : base(control)
		{
            // A control that is not a NavigatorGroup leaves the field null, so BeforePaint would
            // then throw.
            this._Control = control as Basis.Windows.Forms.Navigator.NavigatorGroup;
        }
        //--------------------------------------------- Overrides
        public override bool BeforePaint(System.Windows.Forms.PaintEventArgs e)
        {
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255)))
            {
                e.Graphics.FillRectangle(brush, this._Control.DisplayRectangle);
            }
            return true;
        }
    }
}

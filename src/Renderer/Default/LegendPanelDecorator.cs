/*
 * Draws the border lines of a legend panel after its background is painted, with one ControlDark
 * line for each side set in BorderSides.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms.Renderer.Default
{
    internal class LegendPanelDecorator : Decorator
    {
        private LegendPanel _Control;

        public LegendPanelDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            _Control = control as LegendPanel;
        }

        public override void AfterPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            // A control with zero width or height returns before any pen is created, so nothing is
            // drawn.
            if (_Control.Width == 0 || _Control.Height == 0) return;

            using (Pen borderPen = new Pen(SystemColors.ControlDark))
            {
                // The left and top lines run along coordinate 0. The right and bottom lines sit at
                // Width - 1 and Height - 1, the last pixel column and row inside the control.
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
    }
}

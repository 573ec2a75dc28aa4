/*
 * Paints a splitter as a gradient from the light to the dark separator color, with a row of small
 * raised bumps at its centre and optional border lines. Docking at top or bottom makes the
 * splitter horizontal: the gradient then runs top to bottom and the bumps run along x. Otherwise
 * the gradient runs left to right and the bumps run along y. The three 2-pixel pens for the bumps
 * are created once in the constructor and reused on every paint.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms.Renderer.Default
{
    internal class SplitterDecorator : Decorator
    {
        private Splitter _Control;
        private Pen _DarkDarkPen, _LightLightPen, _LightPen;
        private int _BumpCount;

        public SplitterDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            // Five bumps are drawn, 4 pixels apart, so the group spans about 20 pixels.
            _BumpCount = 5;
            _Control = control as Splitter;
            _Control.BackColor = ProfessionalColors.SeparatorDark;
            _DarkDarkPen = new Pen(new SolidBrush(SystemColors.ControlDarkDark), 2);
            _LightPen = new Pen(new SolidBrush(SystemColors.ControlLight), 2);
            _LightLightPen = new Pen(new SolidBrush(SystemColors.ControlLightLight), 2);
        }

        public override bool BeforePaint(PaintEventArgs e)
        {
            bool horizontal = _Control.Dock == DockStyle.Top || _Control.Dock == DockStyle.Bottom;
            // An angle of 90 makes the gradient run top to bottom for a horizontal splitter; 0
            // makes it run left to right for a vertical one.
            float angle = horizontal ? 90 : 0;

            // The bumps are centred on DisplayRectangle, not on the paint event's clip rectangle,
            // so a partial repaint still puts them in the same place.
            PaintEventArgs displayArgs = new PaintEventArgs(e.Graphics, _Control.DisplayRectangle);

            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(_Control.DisplayRectangle, ProfessionalColors.SeparatorLight,
                ProfessionalColors.SeparatorDark, angle))
            {
                e.Graphics.FillRectangle(brush, _Control.DisplayRectangle);
            }

            DrawBumps(displayArgs, horizontal);

            using (Pen p = new Pen(SystemColors.ControlDark))
            {
                if ((_Control.BorderSides & Border3DSide.Left) == Border3DSide.Left)
                    e.Graphics.DrawLine(p, 0, 0, 0, _Control.Height);

                if ((_Control.BorderSides & Border3DSide.Right) == Border3DSide.Right)
                    e.Graphics.DrawLine(p, _Control.Width - 1, 0, _Control.Width - 1, _Control.Height);

                if ((_Control.BorderSides & Border3DSide.Top) == Border3DSide.Top)
                    e.Graphics.DrawLine(p, 0, 0, _Control.Width, 0);

                if ((_Control.BorderSides & Border3DSide.Bottom) == Border3DSide.Bottom)
                    e.Graphics.DrawLine(p, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
            }
            return true;
        }

        private void DrawBumps(PaintEventArgs e, bool horizontal)
        {
            // An empty rectangle draws no bumps.
            if (e.ClipRectangle.Width > 0 && e.ClipRectangle.Height > 0)
            {
                if (horizontal)
                {
                    // The first bump starts at half the width minus twice the bump count. A width
                    // of 100 with five bumps gives 50 - 10 = 40, and the others follow at 44, 48,
                    // 52 and 56.
                    int x = (e.ClipRectangle.Width/2)-(_BumpCount * 2);
                    int y = e.ClipRectangle.Height/2;

                    for (int f = 0; f < _BumpCount; f++)
                    {
                        // Each bump is a dark stroke with a light stroke one pixel down and right
                        // of it, then a single light dot at the light stroke's start.
                        e.Graphics.DrawLine(_DarkDarkPen, x, y, x + 2, y);
                        e.Graphics.DrawLine(_LightLightPen, x + 1, y + 1, x + 3, y + 1);
                        e.Graphics.DrawLine(_LightPen, x + 1, y + 1, x + 1, y + 1);
                        x = x + 4;
                    }
                }
                else
                {
                    int x = e.ClipRectangle.Width/2;
                    // The vertical layout does the same along y; a height of 100 starts the bumps
                    // at y 40.
                    int y = (e.ClipRectangle.Height/2) - (_BumpCount * 2);

                    for (int f = 0; f < _BumpCount; f++)
                    {
                        e.Graphics.DrawLine(_DarkDarkPen, x, y, x, y + 2);
                        e.Graphics.DrawLine(_LightLightPen, x + 1, y + 1, x + 1, y + 3);
                        e.Graphics.DrawLine(_LightPen, x + 1, y + 1, x + 1, y + 1);
                        y = y + 4;
                    }
                }
            }
        }
    }
}

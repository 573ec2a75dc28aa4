/*
 * Paints a splitter as a gradient bar with a row of five grip bumps in the middle and frame lines
 * on the sides chosen by BorderSides. Docking at Top or Bottom makes the bar horizontal, which
 * turns both the gradient and the row of bumps. The three bump pens are created once in the
 * constructor and reused on every paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class SplitterDecorator : Decorator
    {
		private Splitter _Control;
        private Pen _DarkDarkPen;
        private Pen _LightLightPen;
        private Pen _LightPen;
        /// <summary>
        /// Number of bumps. Each bump takes 4 pixels, so five bumps span 20.
        /// </summary>
        private int _BumpCount = 5;

        public SplitterDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            this._Control = control as Splitter;
            // The back color is set to the dark separator color, which is also the gradient's end
            // color.
            this._Control.BackColor = colorTable.SeparatorDark;
            // The two glyph pens are 2 pixels wide, and the highlight pen is 1 pixel wide.
            this._DarkDarkPen = new Pen(new SolidBrush(this.ColorTable.SystemGlyph1), 2);
            this._LightLightPen = new Pen(new SolidBrush(this.ColorTable.SystemGlyph2), 2);
            this._LightPen = new Pen(new SolidBrush(this.ColorTable.SystemGlyphHighlight), 1);
        }


        public override bool BeforePaint(PaintEventArgs e)
        {
            // Only Top and Bottom docking count as horizontal. Left, Right, Fill and None all give
            // the vertical layout.
            bool horizontal = (this._Control.Dock == DockStyle.Top || this._Control.Dock == DockStyle.Bottom);
            // For a horizontal bar, 90 degrees runs light to dark from top to bottom. For a
            // vertical bar, 0 runs it from left to right.
            float angle = (horizontal) ? 90F : 0F;

            // Use display rectangle so we don't overdraw the children controls
            PaintEventArgs newArgs = new PaintEventArgs(e.Graphics, this._Control.DisplayRectangle);
            // Paint a gradient in the background color of the control
            using (LinearGradientBrush brush = new LinearGradientBrush(this._Control.DisplayRectangle, this.ColorTable.SeparatorLight, this.ColorTable.SeparatorDark, angle))
            {
                e.Graphics.FillRectangle(brush, this._Control.DisplayRectangle);
            }

            DrawBumps(newArgs, horizontal);

            using (Pen borderPen = new Pen(ColorTable.ActiveWindowFrameBorder))
            {
                // These are the same side tests as the caption panel's; the right and bottom lines
                // sit on the last pixel column and row.
                if ((this._Control.BorderSides & Border3DSide.Left) == Border3DSide.Left)
                {
                    e.Graphics.DrawLine(borderPen, 0, 0, 0, this._Control.Height);
                }
                if ((this._Control.BorderSides & Border3DSide.Right) == Border3DSide.Right)
                {
                    e.Graphics.DrawLine(borderPen, this._Control.Width - 1, 0, this._Control.Width - 1, this._Control.Height);
                }
                if ((this._Control.BorderSides & Border3DSide.Top) == Border3DSide.Top)
                {
                    e.Graphics.DrawLine(borderPen, 0, 0, this._Control.Width, 0);
                }
                if ((this._Control.BorderSides & Border3DSide.Bottom) == Border3DSide.Bottom)
                {
                    e.Graphics.DrawLine(borderPen, 0, this._Control.Height - 1, this._Control.Width, this._Control.Height - 1);
                }
            }

            return true;
        }

        private void DrawBumps(PaintEventArgs e, bool horizontal)
        {
            // A display rectangle with zero or negative width or height draws no bumps.
            if (e.ClipRectangle.Width <= 0)
            {
                return;
            }

            if (e.ClipRectangle.Height <= 0)
            {
                return;
            }

            if (horizontal)
            {
                // The row starts half its length before the center. For example, a width of 100
                // gives x = 50 - 10 = 40, so the bumps begin at 40, 44, 48, 52 and 56 on the
                // middle row.
                int x = (e.ClipRectangle.Width / 2) - (_BumpCount * 2);
                int y = e.ClipRectangle.Height / 2;
                for (int i = 0; i < _BumpCount; i++)
                {
                    e.Graphics.DrawLine(this._DarkDarkPen, x, y, x + 2, y);
                    e.Graphics.DrawLine(this._LightLightPen, x + 1, y + 1, x + 3, y + 1);
                    // This highlight line starts and ends at the same point, marking a single spot
                    // at the bump's lower-right offset.
                    e.Graphics.DrawLine(this._LightPen, x + 1, y + 1, x + 1, y + 1);
                    x += 4;
                }
            }
            else
            {
                // The vertical case mirrors the horizontal one along y; for example, a height of
                // 60 gives y = 30 - 10 = 20.
                int x = e.ClipRectangle.Width / 2;
                int y = (e.ClipRectangle.Height / 2) - (_BumpCount * 2);
                for (int i = 0; i < _BumpCount; i++)
                {
                    e.Graphics.DrawLine(this._DarkDarkPen, x, y, x, y + 2);
                    e.Graphics.DrawLine(this._LightLightPen, x + 1, y + 1, x + 1, y + 3);
                    e.Graphics.DrawLine(this._LightPen, x + 1, y + 1, x + 1, y + 1);
                    y += 4;
                }
            }
        }		


    }
}

/*
 * Paints a caption panel as a vertical gradient fill, then a one-pixel frame line on each side
 * selected in BorderSides, then the single-line title. The gradient uses the panel's own start and
 * end colors when they are set and falls back to the color table's button gradient otherwise. All
 * of this painting happens in BeforePaintBackground.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class CaptionPanelDecorator : Decorator
    {
        private CaptionPanel _Control;

        public CaptionPanelDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            // The control must be a CaptionPanel. Any other type leaves the field null, and the
            // next line then throws.
            this._Control = control as CaptionPanel;
            // The base constructor reset the font, so the bold title font is derived again.
            this._Control.Font = new Font(this._Control.Font, FontStyle.Bold);

        }


        public override bool BeforePaintBackground(System.Windows.Forms.PaintEventArgs e)
        {            
            // GradientStartColor and GradientEndColor are nullable. A null value selects the table
            // color, so each end of the gradient can be overridden on its own.
            Color topColor = this._Control.GradientStartColor ?? ColorTable.ButtonGradientBegin;
            Color bottomColor = this._Control.GradientEndColor ?? ColorTable.ButtonGradientEnd;

            // An angle of 90 runs the gradient from top to bottom across the whole client area.
            using (LinearGradientBrush brush = new LinearGradientBrush(this._Control.ClientRectangle, topColor, bottomColor, 90F))
            {
                e.Graphics.FillRectangle(brush, this._Control.ClientRectangle);
            }

            using (Pen borderPen = new Pen(ColorTable.ActiveWindowFrameBorder))
            {
                // The right and bottom lines sit at Width - 1 and Height - 1, which are the last
                // visible pixel column and row. For example, a 100-wide panel draws its right edge
                // at x = 99.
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

            // Draw the title
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            // The title is laid out in DisplayRectangle, centered vertically, and cut with an
            // ellipsis when it is too wide.
            TextRenderer.DrawText(e.Graphics, this._Control.Text, this._Control.Font, this._Control.DisplayRectangle, _Control.ForeColor, flags);

            return true;
        }

        
    }
}

/*
 * Paints a caption panel as a vertical gradient, optional one-pixel border lines and a single line
 * of bold title text. The constructor binds to the control and gives it a bold copy of its font.
 * The background hook then fills, draws borders and draws text in that order, so each step paints
 * over the one before.
 */
using System.Windows.Forms;
using System.Drawing;


namespace Basis.Windows.Forms.Renderer.Default
{
    internal class CaptionPanelDecorator : Decorator
    {
        private CaptionPanel _Control;

        public CaptionPanelDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            // The control is cast with as, so a control that is not a CaptionPanel leaves the
            // field null and the next line throws a NullReferenceException.
            _Control = control as CaptionPanel;
            // The base constructor reset the font, so the bold title font is derived again.
            _Control.Font = new Font(_Control.Font, FontStyle.Bold);
        }

        public override bool BeforePaintBackground(PaintEventArgs e)
        {
            Color startColor, endColor;

            // Gradient colors that are not set fall back to a light grey at the top and a darker
            // grey at the bottom.
            startColor = _Control.GradientStartColor ?? Color.FromArgb(211, 211, 211);
            endColor = _Control.GradientEndColor ?? Color.FromArgb(128, 128, 128);

            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                    _Control.ClientRectangle,
                                    startColor,
                                    endColor,
                                    90)) // vertical
            {
                e.Graphics.FillRectangle(brush, _Control.ClientRectangle);
            }

            using (Pen borderPen = new Pen(SystemColors.ControlDark))
            {
                // Each BorderSides flag is tested on its own. The right and bottom lines sit at
                // Width - 1 and Height - 1 so they stay inside the client area.
                if ((_Control.BorderSides & Border3DSide.Left) == Border3DSide.Left)
                    e.Graphics.DrawLine(borderPen, 0, 0, 0, _Control.Height);

                if ((_Control.BorderSides & Border3DSide.Right) == Border3DSide.Right)
                    e.Graphics.DrawLine(borderPen, _Control.Width - 1, 0, _Control.Width - 1, _Control.Height);

                if ((_Control.BorderSides & Border3DSide.Top) == Border3DSide.Top)
                    e.Graphics.DrawLine(borderPen, 0, 0, _Control.Width, 0);

                if ((_Control.BorderSides & Border3DSide.Bottom) == Border3DSide.Bottom)
                    e.Graphics.DrawLine(borderPen, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
            }

            // The title stays on one line, is centred vertically and ends with an ellipsis when
            // too long. No horizontal flag is set, so it starts at the left edge.
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                | TextFormatFlags.WordEllipsis;
            TextRenderer.DrawText(e.Graphics, _Control.Text, _Control.Font, _Control.ClientRectangle, _Control.ForeColor, flags);
            return true;
        }
    }
}

/*
 * Gives an EmbedButton system colors and, before each paint, picks its flat style from whether it
 * shows an image, then lets normal painting go on.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Basis.Windows.Forms.Renderer.Default
{
    class EmbedButtonDecorator : Decorator
    {
        private EmbedButton _Control;

        public EmbedButtonDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            _Control = control as EmbedButton;
            // Clip the button to its client rectangle.
            _Control.Region = new Region(_Control.ClientRectangle);
            _Control.FlatStyle = FlatStyle.System;
            _Control.BackColor = SystemColors.Control;
        }

        public override bool BeforePaint(PaintEventArgs e)
        {
            var setStyle = _Control.Image == null
                ? FlatStyle.System
                : FlatStyle.Standard;
            // The property is assigned only when the style changes, so a paint does not set it
            // again; an image needs Standard, since a System-style button draws no image.
            if (setStyle != _Control.FlatStyle)
                _Control.FlatStyle = setStyle;
            return false;
        }

    }
}

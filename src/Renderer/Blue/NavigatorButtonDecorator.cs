/*
 * Paints a navigator button as a state-dependent gradient, a top frame line, an optional 24-pixel
 * image and its text. BeforePaint narrows drawing to the button's display rectangle and hands off
 * to RenderButton. RenderButton picks the background state, draws the image through DrawImage, and
 * shifts the text area past the image. DrawText then chooses the text color. Both state choices
 * test Pressed before Hovered and Hovered before Checked, so a pressed checked button paints as
 * pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class NavigatorButtonDecorator : Decorator
    {
		private readonly NavigatorButton _Control;

        public NavigatorButtonDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {            
            // The null check guards only the font change. The painting methods use the field
            // without a check, so painting requires a NavigatorButton.
            this._Control = control as NavigatorButton;
            
            if (this._Control != null)
            {
                this._Control.Font = new Font(this._Control.Font, FontStyle.Bold);
            }
        }

        public override bool BeforePaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Wraps the same Graphics with DisplayRectangle as the clip rectangle, so the later
            // offsets in RenderButton are measured from it.
            PaintEventArgs newArgs = new PaintEventArgs(e.Graphics, _Control.DisplayRectangle);
            RenderButton(newArgs);
            return true;
        }

        private void RenderButton(PaintEventArgs args)
        {
            // The order of these tests sets precedence: disabled beats pressed, pressed beats
            // hover, and hover beats checked. Hovering over a checked button gets its own
            // MouseOverSelected look.
            if (!this._Control.Enabled)
            {
                PaintGradientBack(args, PaintType.Disabled);
            }
            else if (this._Control.Pressed)
            {
                PaintGradientBack(args, PaintType.Pressed);
            }
            else if (this._Control.Hovered)
            {
                PaintGradientBack(args, this._Control.Checked ? PaintType.MouseOverSelected : PaintType.MouseOver);
            }
            else if (this._Control.Checked)
            {
                PaintGradientBack(args, PaintType.Selected);
            }
            else
            {
                PaintGradientBack(args, PaintType.Normal);
            }

            // Paint a border around the top
            using (Pen borderPen = new Pen(ColorTable.ActiveWindowFrameBorder))
            {
                args.Graphics.DrawLine(borderPen, 0, 0, this._Control.Width, 0);
            }

            // Paint the image to the left
            if (this._Control.Image != null)
            {
                this.DrawImage(args);

                // We want to paint the button text to the right of the image, assuming it will fit
                // The DrawText code will handle truncation
                args = new PaintEventArgs(args.Graphics, new Rectangle(args.ClipRectangle.Left + 36, args.ClipRectangle.Top, args.ClipRectangle.Width - 36, args.ClipRectangle.Height));
            }

            if (!String.IsNullOrEmpty(this._Control.Text))
            {
                this.DrawText(args);
            }
        }

        private void DrawImage(PaintEventArgs e)
        {
            // The image is always drawn at 24 by 24 pixels and is scaled if its own size differs.
            // buttonOffset (12) centers it on a midpoint.
            int buttonSize = 24;
            int buttonOffset = buttonSize / 2;
            int sideOffset = 6;

            // The default is the left edge, centered vertically; for example, a height of 40 gives
            // top 40 / 2 - 12 = 8. The switch covers all nine ContentAlignment values, so this
            // default applies only to a value outside them.
            Rectangle imageRect = new Rectangle(0, this._Control.Height / 2 - buttonOffset, buttonSize, buttonSize);
            switch (this._Control.ImageAlign)
            {
                case ContentAlignment.BottomCenter:
                    imageRect = new Rectangle(this._Control.Width / 2 - buttonOffset, this._Control.Height - buttonSize, buttonSize, buttonSize);
                    break;
                case ContentAlignment.BottomLeft:
                    // Left-aligned cases sit 6 pixels in from the edge, while right-aligned cases
                    // touch the right edge.
                    imageRect = new Rectangle(sideOffset, this._Control.Height - buttonSize, buttonSize, buttonSize);
                    break;
                case ContentAlignment.BottomRight:
                    imageRect = new Rectangle(this._Control.Width - buttonSize, this._Control.Height - buttonSize, buttonSize, buttonSize);
                    break;
                case ContentAlignment.MiddleCenter:
                    imageRect = new Rectangle(this._Control.Width / 2 - buttonOffset, this._Control.Height / 2 - buttonOffset, buttonSize, buttonSize);
                    break;
                case ContentAlignment.MiddleLeft:
                    imageRect = new Rectangle(sideOffset, this._Control.Height / 2 - buttonOffset, buttonSize, buttonSize);
                    break;
                case ContentAlignment.MiddleRight:
                    imageRect = new Rectangle(this._Control.Width - buttonSize, this._Control.Height / 2 - buttonOffset, buttonSize, buttonSize);
                    break;
                case ContentAlignment.TopCenter:
                    imageRect = new Rectangle(this._Control.Width / 2 - buttonOffset, 0, buttonSize, buttonSize);
                    break;
                case ContentAlignment.TopLeft:
                    imageRect = new Rectangle(sideOffset, 0, buttonSize, buttonSize);
                    break;
                case ContentAlignment.TopRight:
                    imageRect = new Rectangle(this._Control.Width - buttonSize, 0, buttonSize, buttonSize);
                    break;
            }

            e.Graphics.DrawImage(this._Control.Image, imageRect);
        }

        private void DrawText(PaintEventArgs e)
        {
            // Disabled is not tested here. A disabled button that is not pressed, hovered or
            // checked therefore keeps the normal fore color.
            Color textColor = ColorTable.ButtonForeColor;

            if (this._Control.Pressed)
            {
                textColor = ColorTable.ButtonPressedForeColor;
            }
            else if (this._Control.Hovered)
            {
                textColor = this._Control.Checked ? ColorTable.ButtonHoverSelectedForeColor : ColorTable.ButtonHoverForeColor;
            }
            else if (this._Control.Checked)
            {
                textColor = ColorTable.ButtonSelectedForeColor;
            }
			
            // Calls the base class's four-argument DrawText with the rectangle from RenderButton,
            // which is already narrowed when an image is shown.
            DrawText(e.Graphics, e.ClipRectangle, this._Control.TextAlign, textColor);
        }

    }
}

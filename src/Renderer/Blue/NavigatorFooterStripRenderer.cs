/*
 * Tool strip renderer for the navigator footer that borrows the owning Decorator's
 * PaintGradientBack, so the strip and its buttons share the navigator buttons' gradients. The
 * strip gets the Normal gradient plus a top frame line. A button is painted only while it is
 * pressed, checked or selected, using the same state precedence as NavigatorButtonDecorator. Item
 * images are centered in a 16-pixel box.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Renderer.Blue;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Renderer.Blue
{
    class NavigatorFooterStripRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Supplies PaintGradientBack, so the decorator passed in decides the look of the strip and
        /// its buttons.
        /// </summary>
        private Decorator _Decorator;
        private BaseColorTable _ColorTable;

        public NavigatorFooterStripRenderer(Decorator decorator, BaseColorTable colorTable)
        {
            this._Decorator = decorator;
            this._ColorTable = colorTable;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            PaintEventArgs newArgs = new PaintEventArgs(e.Graphics, e.ToolStrip.ClientRectangle);            
            // The strip's whole client rectangle gets the Normal state gradient.
            this._Decorator.PaintGradientBack(newArgs, Decorator.PaintType.Normal);

            // Paint a border around the top
            using (Pen borderPen = new Pen(_ColorTable.ActiveWindowFrameBorder))
            {
                e.Graphics.DrawLine(borderPen, 0, 0, e.ToolStrip.Width, 0);
            }
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {            
            PaintEventArgs newArgs = new PaintEventArgs(e.Graphics, new Rectangle(0, 0, e.Item.Width, e.ToolStrip.Height));
            ToolStripButton button = e.Item as ToolStripButton;

            // Uses the same item-sized clip as the caption renderer, which keeps the decorator's
            // gradient within this button.
            e.Graphics.Clip = new Region(new Rectangle(0, 0, e.Item.Width, e.ToolStrip.Height));

            if (button.Pressed || button.Checked || button.Selected)
            {
                // Disabled wins first, then pressed, then selected (a hover look chosen by
                // Checked), then checked alone. The outer test already requires one of the three
                // flags, so the inner chain always picks a state.
                if (!button.Enabled)
                {
                    this._Decorator.PaintGradientBack(newArgs, Decorator.PaintType.Disabled);

                }
                else
                {
                    if (button.Pressed)
                    {                        
                        this._Decorator.PaintGradientBack(newArgs, Decorator.PaintType.Pressed);

                    }
                    else if (button.Selected)
                    {
                        this._Decorator.PaintGradientBack(newArgs, button.Checked ? Decorator.PaintType.MouseOverSelected : Decorator.PaintType.MouseOver);
                    }
                    else if (button.Checked)
                    {
                        this._Decorator.PaintGradientBack(newArgs, Decorator.PaintType.Selected);
                    }
                }
            }
        }

		protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Same 16-pixel centering as the caption renderer. An odd leftover puts the extra
            // pixel on the right or bottom; for example, a width of 25 gives x = 4, leaving 5
            // pixels on the right.
            Rectangle bounds = new Rectangle((e.Item.Width - 16) / 2, (e.Item.Height - 16) / 2, 16, 16);
            base.OnRenderItemImage(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, bounds));

        }

    }

}

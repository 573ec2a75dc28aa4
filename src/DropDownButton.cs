/*
 * Button that shows its ContextMenuStrip under itself when clicked. Painting and background
 * painting each ask the decorator first. When it returns false, or there is no decorator, the base
 * paint runs. A decorator then gets an after-paint call. Without a decorator, a drop-down arrow is
 * drawn at the right edge.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Renderer;

    /// <summary>
    /// Button with a drop-down arrow that opens its ContextMenuStrip below itself when clicked.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class DropDownButton : System.Windows.Forms.Button, IDecorated
    {
        private Decorator _Decorator;

        public DropDownButton()
        {
            _Decorator = StyleManager.Decorate(this);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The point is in button coordinates: (0, Height) is the bottom-left corner, so the
            // menu opens directly below the button.
            if (ContextMenuStrip != null)
                ContextMenuStrip.Show(this, new Point(0, Height));
        }

        /// <summary>
        /// Without a decorator the button paints itself and adds the arrow at its right edge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // A true result from BeforePaint means the decorator painted, and the base paint is
            // skipped.
            if (_Decorator == null || !_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                if (_Decorator != null)
                    _Decorator.AfterPaint(e);
                else
                {
                    // The arrow is a downward triangle 7 pixels wide and 4 high. For a 75×23
                    // button, x = 63 and y = 10, giving corners (63,10), (70,10) and tip (66,14).
                    int x = Width - 12, y = Height / 2 - 1;
                    e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                        new Point[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
                }
            }
        }

        /// <summary>
        /// Background follows the same ask-the-decorator-first pattern as OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaintBackground(e))
            {
                base.OnPaintBackground(e);
                if (_Decorator != null)
                    _Decorator.AfterPaintBackground(e);
            }
        }

        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set { _Decorator = value; }
        }

        void IDecorated.Invalidate()
        {
            Invalidate();
        }
    }
}

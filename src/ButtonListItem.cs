/*
 * One clickable entry of a ButtonList. Mouse events keep hover and pressed flags and repaint on
 * each change, and a click is passed on to the parent list's ItemClick. Painting goes to the
 * style's decorator when one is set; otherwise the item draws its own frame and text.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Renderer;

    /// <summary>
    /// One command of a ButtonList: a text, highlighted under the mouse.
    /// </summary>
    [ToolboxItem(false)]
    public class ButtonListItem : Control, IDecorated
    {
        private Decorator _Decorator;
        /// <summary>
        /// Set while the mouse is over the item and cleared when it leaves.
        /// </summary>
        private bool _IsHovered;
        /// <summary>
        /// True only between a left-button press and its release or the mouse leaving.
        /// </summary>
        private bool _IsPressed;

        public ButtonListItem()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
            _Decorator = StyleManager.Decorate(this);
        }

        protected override Size DefaultSize
        {
            get { return new Size(150, 28); }
        }

        /// <summary>Gets the item's bounds in the list's client coordinates.</summary>
        [Browsable(false)]
        public Rectangle ItemBounds
        {
            // Bounds is relative to the parent, which is the list when the item sits in one.
            get { return Bounds; }
        }

        internal bool IsHovered { get { return _IsHovered; } }
        internal bool IsPressed { get { return _IsPressed; } }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _IsHovered = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving also clears pressed, so the sunken frame does not stay when the mouse is
            // dragged off while held.
            _IsHovered = _IsPressed = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press with any other button clears the flag instead of leaving it as it was.
            _IsPressed = e.Button == MouseButtons.Left;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _IsPressed = false;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ButtonList list = Parent as ButtonList;
            // Only an item placed directly in a ButtonList reports its clicks to the list;
            // elsewhere only the control's own Click is raised.
            if (list != null)
                list.OnItemClick(this);
        }

        /// <summary>
        /// Without a decorator the item draws a raised frame under the mouse, a sunken one while
        /// pressed, then its text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // When BeforePaint returns true, the decorator has done all the painting, and neither
            // base painting nor AfterPaint runs.
            if (_Decorator == null || !_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                if (_Decorator != null)
                    _Decorator.AfterPaint(e);
                else
                {
                    if (_IsHovered)
                        ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, _IsPressed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
                    // A disabled item takes the system grey text color.
                    PaintContent(e.Graphics, Enabled ? ForeColor : SystemColors.GrayText);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaintBackground(e))
            {
                base.OnPaintBackground(e);
                if (_Decorator != null)
                    _Decorator.AfterPaintBackground(e);
            }
        }

        /// <summary>
        /// Draws the text, vertically centred.
        /// </summary>
        internal void PaintContent(Graphics g, Color foreColor)
        {
            // The text starts 4 pixels in and runs to the right edge; text too long for that width
            // ends in an ellipsis.
            TextRenderer.DrawText(g, Text, Font, new Rectangle(4, 0, Width - 4, Height), foreColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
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

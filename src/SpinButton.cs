/*
 * Splits the control into an upper and a lower half and tracks a hot flag and a pressed flag for
 * each half. The mouse handlers feed all four flags through SetState, which invalidates on every
 * call. The flags are exposed through internal properties alongside the UpRect and DownRect
 * halves. Painting goes to the decorator attached by StyleManager, or falls back to standard
 * scroll buttons. The click events fire on mouse down, not on release.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Renderer;

    /// <summary>
    /// Up/down button pair: the upper half raises UpClick, the lower half DownClick.
    /// </summary>
    [ToolboxItem(true)]
    public class SpinButton : Control, IDecorated
    {
        private Decorator _Decorator;
        private bool _IsPressedUp, _IsHotUp, _IsPressedDown, _IsHotDown;

        public event EventHandler UpClick;
        public event EventHandler DownClick;

        public SpinButton()
        {
            // ResizeRedraw repaints the whole control on resize, since both halves are derived
            // from the current Height.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
            _Decorator = StyleManager.Decorate(this);
        }

        protected override Size DefaultSize
        {
            get { return new Size(17, 20); }
        }

        internal Rectangle UpRect
        {
            get { return new Rectangle(0, 0, Width, Height / 2); }
        }

        /// <summary>
        /// The lower half takes Height - Height / 2 rows, so an odd height gives it the extra row:
        /// at 21 the upper half has 10 rows and the lower half 11, starting at row 10.
        /// </summary>
        internal Rectangle DownRect
        {
            get { return new Rectangle(0, Height / 2, Width, Height - Height / 2); }
        }

        internal bool IsPressedUp { get { return _IsPressedUp; } }
        internal bool IsHotUp { get { return _IsHotUp; } }
        internal bool IsPressedDown { get { return _IsPressedDown; } }
        internal bool IsHotDown { get { return _IsHotDown; } }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The pressed flags are kept; only the hover flag of each half is recomputed from the
            // pointer position.
            SetState(_IsPressedUp, UpRect.Contains(e.Location), _IsPressedDown, DownRect.Contains(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetState(false, false, false, false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            // Any point outside the upper half counts as the lower half.
            bool up = UpRect.Contains(e.Location);
            SetState(up, up, !up, !up);
            if (up)
                UpClick?.Invoke(this, EventArgs.Empty);
            else
                DownClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Release clears both pressed flags but keeps hover, so the half under the pointer
            // stays hot.
            SetState(false, _IsHotUp, false, _IsHotDown);
        }

        private void SetState(bool pressedUp, bool hotUp, bool pressedDown, bool hotDown)
        {
            _IsPressedUp = pressedUp;
            _IsHotUp = hotUp;
            _IsPressedDown = pressedDown;
            _IsHotDown = hotDown;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A decorator that returns true from BeforePaint has painted everything, so the base
            // paint and AfterPaint are skipped.
            if (_Decorator == null || !_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                if (_Decorator != null)
                    _Decorator.AfterPaint(e);
            }
        }

        /// <summary>
        /// Without a decorator the halves are drawn as standard scroll buttons.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaintBackground(e))
            {
                base.OnPaintBackground(e);
                if (_Decorator != null)
                    _Decorator.AfterPaintBackground(e);
                else if (Width > 0 && Height > 1)
                {
                    ControlPaint.DrawScrollButton(e.Graphics, UpRect, ScrollButton.Up, _IsPressedUp ? ButtonState.Pushed : ButtonState.Normal);
                    ControlPaint.DrawScrollButton(e.Graphics, DownRect, ScrollButton.Down, _IsPressedDown ? ButtonState.Pushed : ButtonState.Normal);
                }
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

/*
 * A button that records hover and press state from mouse events and exposes it, with IsDefault,
 * through internal properties. Each change to these flags calls Invalidate so the look is redrawn.
 * Painting and window messages go through the Decorator hooks, falling back to plain base handling
 * whenever the decorator is null. Assigning an Image also switches FlatStyle, System when the
 * image is null and Standard otherwise.
 */
namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Renderer;

    /// <summary>Implements an extended Button that support different style.</summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    internal class EmbedButton : System.Windows.Forms.Button, IDecorated
    {
        private Decorator _Decorator;   
        private bool _IsPressed;
        private bool _IsHovered;

        public EmbedButton()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();

            this._Decorator = StyleManager.Decorate(this);
        }

        public new Image Image
        {
            get { return base.Image; }
            set
            {
                // Example: assigning null gives FlatStyle.System, and assigning any image gives
                // FlatStyle.Standard.
                FlatStyle fs = value == null ? FlatStyle.System : FlatStyle.Standard;

                // FlatStyle is written only when it differs, so reassigning an image of the same
                // kind leaves the style alone.
                if (fs != this.FlatStyle)
                {
                    this.FlatStyle = fs;
                }

                base.Image = value;
            }
        }

        /// <summary>Gets a value indicating whether IsDefaultButton.</summary>
        internal bool IsDefaultButton
        {
            get { return this.IsDefault; }
        }

        /// <summary>Gets a value indicating whether IsPressed.</summary>
        internal bool IsPressed { get { return this._IsPressed; } }

        /// <summary>Gets a value indicating whether IsHovered.</summary>
        internal bool IsHovered { get { return this._IsHovered; } }
        
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);

            // The flag is set after base.OnMouseDown, so MouseDown handlers still see the earlier
            // value.
            this._IsPressed = true;
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            this._IsPressed = false;
            this.Invalidate();
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);

            this._IsHovered = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);

            this._IsHovered = false;
            // Leaving the button also clears the pressed flag, so a press that drags out of the
            // control stops showing as pressed.
            this._IsPressed = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The decorator can be null if Decorate returned null or the IDecorated setter
            // assigned null; the base paint then runs alone.
            if (this._Decorator != null)
            {
                if (!this._Decorator.BeforePaint(e))
                {
                    base.OnPaint(e);
                    this._Decorator.AfterPaint(e);
                }
            }
            else
            {
                base.OnPaint(e);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (this._Decorator != null)
            {
                if (!this._Decorator.BeforePaintBackground(pevent))
                {
                    base.OnPaintBackground(pevent);
                    this._Decorator.AfterPaintBackground(pevent);
                }
            }
            else
            {
                base.OnPaintBackground(pevent);
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (this._Decorator != null)
            {
                if (!this._Decorator.BeforeWndProc(ref m))
                {
                    base.WndProc(ref m);
                    this._Decorator.AfterWndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Replacing the decorator here affects the next paint or message, since every handler
        /// reads the field each time.
        /// </summary>
        Decorator IDecorated.Decorator
        {
            get { return this._Decorator; }
            set { this._Decorator = value; }
        }

        void IDecorated.Invalidate()
        {
            this.Invalidate();
        }
    }
}

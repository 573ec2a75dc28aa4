/*
 * Hosts one child control inside an inner container that fills the host, so the child looks and
 * reacts as if it were the host itself. The child's mouse, key and focus events are passed on
 * through the host's own handlers, and its back color is kept equal to the host's.
 * ValidateBackColor picks one of three stored colors and runs when read-only or enabled state
 * changes, on enter and leave, and when a control is embedded. Painting and window messages go
 * through a decorator from StyleManager, which can take over the base handling. BorderWidth
 * becomes uniform padding, which insets the container and child.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;

namespace Basis.Windows.Forms
{
    [ToolboxItem(false)]
    public class EmbedControlHost : ContainerControl, IDecorated, Interfaces.ISupportsCaption
    {
        /// <summary>
        /// Created once in the constructor and docked to fill the host; embedded controls go into
        /// it, not into the host's own Controls.
        /// </summary>
        private readonly ContainerControl _Container;
        /// <summary>
        /// Can be swapped through IDecorated; when it is null, painting and WndProc fall back to
        /// plain base behaviour.
        /// </summary>
        private Decorator _Decorator;
        private Control _Control;
        private Color _BackColorDefault;
        private Color _BackColorFocused;
        private Color _BackColorDisabled;
        private bool _ReadOnly;
        /// <summary>
        /// True between OnEnter and OnLeave; it selects the focused color only when the host is
        /// enabled and not read-only.
        /// </summary>
        private bool _Entered;
        private int _BorderWidth;
        private String _Caption;

        /// <summary>
        /// Subscribers through this type get the child's focus changes, raised by the two-argument
        /// OnGotFocus with the host as sender.
        /// </summary>
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler ReadOnlyChanged;

        public EmbedControlHost()
        {
            // With UserPaint and AllPaintingInWmPaint, background and foreground are both painted
            // from WM_PAINT, so both pass through the decorator hooks below.
            SetStyle
                (
                    ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.ResizeRedraw
                    | ControlStyles.UserPaint
                    | ControlStyles.AllPaintingInWmPaint
                , true);
            UpdateStyles();
            _Decorator = StyleManager.Decorate(this);

            _Container = new ContainerControl();
            _Container.Dock = DockStyle.Fill;
            Controls.Add(_Container);
        }



        // Customize Properties'
        public virtual Boolean ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                // The equality check means the event, recolor and repaint happen only on a real
                // change.
                if (_ReadOnly != value)
                {
                    _ReadOnly = value;
                    OnReadOnlyChanged(EventArgs.Empty);
                    // Runs after the event, so ReadOnlyChanged handlers see the new value before
                    // the color has changed.
                    ValidateBackColor();
                    Invalidate();
                }
            }
        }
        internal Color BackColorDefault
        {
            get { return _BackColorDefault; }
            set { _BackColorDefault = value; }
        }
        internal Color BackColorFocused
        {
            get { return _BackColorFocused; }
            set { _BackColorFocused = value; }
        }
        internal Color BackColorDisabled
        {
            get { return _BackColorDisabled; }
            set { _BackColorDisabled = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal int BorderWidth
        {
            get { return _BorderWidth; }
            set
            {
                if (_BorderWidth != value)
                {
                    _BorderWidth = value;
                    // A width of 2 gives Padding(2), which insets the fill-docked container 2
                    // pixels on each side and leaves a ring the host paints around the child.
                    Padding = new Padding(value);
                    OnBorderWidthChanged(EventArgs.Empty);
                }
            }
        }
        protected virtual Control EmbeddedControl
        {
            get { return _Control; }
            // Value must not be null, because EmbedControl uses it right after storing it.
            set { EmbedControl(value); }
        }
        /// <summary>
        /// Each handler calls the host's On* method, so the host raises the event with itself as
        /// sender, and subscribers to the host see the child's input as the host's.
        /// </summary>
        protected virtual void WireEvents()
        {
            _Control.MouseClick += (sender, e) => OnMouseClick(e);
            _Control.MouseDoubleClick += (sender, e) => OnMouseDoubleClick(e);
            _Control.MouseDown += (sender, e) => OnMouseDown(e);
            _Control.MouseEnter += (sender, e) => OnMouseEnter(e);
            _Control.MouseHover += (sender, e) => OnMouseHover(e);
            _Control.MouseLeave += (sender, e) => OnMouseLeave(e);
            _Control.MouseMove += (sender, e) => OnMouseMove(e);
            _Control.MouseUp += (sender, e) => OnMouseUp(e);
            _Control.MouseWheel += (sender, e) => OnMouseWheel(e);
            _Control.KeyDown += (sender, e) => OnKeyDown(e);
            _Control.KeyUp += (sender, e) => OnKeyUp(e);
            _Control.KeyPress += (sender, e) => OnKeyPress(e);
            // These call the two-argument overloads below, which raise this class's focus events,
            // not the overrides that take only EventArgs.
            _Control.LostFocus += (sender, e) => OnLostFocus(sender, e);
            _Control.GotFocus += (sender, e) => OnGotFocus(sender, e);
        }
        private void EmbedControl(Control control)
        {
            // Each call to WireEvents adds another set of handlers; a control embedded before is
            // taken out of the container, so it no longer gets input to forward to this host.
            if (_Control != null) _Container.Controls.Remove(_Control);
            _Control = control;
            _Control.Dock = DockStyle.Fill;
            // The current color is copied first; ValidateBackColor then sets the final color
            // through the BackColor override, which passes it on to this control.
            _Control.BackColor = BackColor;
            _Container.Controls.Add(control);
            ValidateBackColor();
            // Wiring comes last, after _Control holds the new control.
            WireEvents();
        }
        /// <summary>
        /// Disabled or read-only wins over focus: a read-only host that has been entered still gets
        /// _BackColorDisabled.
        /// </summary>
        protected virtual void ValidateBackColor()
        {
            var newColor = _BackColorDefault;
            if (!Enabled || ReadOnly)
            {
                newColor = _BackColorDisabled;
            }
            else if (_Entered)
            {
                newColor = _BackColorFocused;
            }
            BackColor = newColor;
        }

        protected ContainerControl EmbedContainer
        {
            get { return _Container; }
        }
        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set { _Decorator = value; }
        }
        String Interfaces.ISupportsCaption.Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }


        // Customize Implmentation'
        protected override void OnPaint(PaintEventArgs e)
        {
            // If BeforePaint returns true, the decorator has done all the painting, and both base
            // painting and AfterPaint are skipped.
            if (_Decorator != null)
            {
                if (!_Decorator.BeforePaint(e))
                {
                    base.OnPaint(e);
                    _Decorator.AfterPaint(e);
                }
            }
            else
            {
                base.OnPaint(e);
            }
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (_Decorator != null)
            {
                if (!_Decorator.BeforePaintBackground(pevent))
                {
                    base.OnPaintBackground(pevent);
                    _Decorator.AfterPaintBackground(pevent);
                }
            }
            else
            {
                base.OnPaintBackground(pevent);
            }
        }
        /// <summary>
        /// Same contract as painting: a true result from BeforeWndProc consumes the message before
        /// base handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (_Decorator != null)
            {
                if (!_Decorator.BeforeWndProc(ref m))
                {
                    base.WndProc(ref m);
                    _Decorator.AfterWndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }
        protected override Size DefaultSize
        {
            get
            {
                // Width 100 and height 20 are used when no size is set.
                return new Size(100, 20);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                // Before any control is embedded this is null, so the color is kept on the host
                // only.
                if (EmbeddedControl != null)
                {
                    EmbeddedControl.BackColor = value;
                }
            }
        }
        /// <summary>
        /// Hidden from the designer because BorderWidth sets it; setting it directly would leave
        /// _BorderWidth out of step.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus given to the host is handed straight to the child, and base is not called.
            if (EmbeddedControl != null)
            {
                EmbeddedControl.Focus();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnLostFocus(EventArgs e)
        {
            // Only recolors; _Entered is left as it is, so the focused color is cleared by
            // OnLeave, not here.
            ValidateBackColor();
        }
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Set after base, so Enter handlers run before the color changes.
            _Entered = true;
            ValidateBackColor();
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            _Entered = false;
            ValidateBackColor();
        }
        protected override void OnTabIndexChanged(EventArgs e)
        {
            base.OnTabIndexChanged(e);
            if (EmbeddedControl != null)
            {
                // Keeps the child's tab order the same as the host's whenever the host's index
                // changes.
                EmbeddedControl.TabIndex = TabIndex;
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ValidateBackColor();
        }
        /// <summary>
        /// The child is passed in as sender, but the event is raised with this host as sender.
        /// </summary>
        protected virtual void OnGotFocus(object sender, EventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(this, e);
            }
        }
        protected virtual void OnLostFocus(object sender, EventArgs e)
        {
            if (LostFocus != null)
            {
                LostFocus(this, e);
            }
        }
        protected virtual void OnReadOnlyChanged(EventArgs e)
        {
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, e);
            }
        }
        /// <summary>
        /// Empty hook for subclasses, called after Padding has been updated.
        /// </summary>
        protected virtual void OnBorderWidthChanged(EventArgs e)
        {
        }
        /// <summary>
        /// Lets the decorator ask for a repaint through the interface.
        /// </summary>
        void IDecorated.Invalidate()
        {
            Invalidate();
        }


        // detach unuse events
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackColorChanged;
    }
}

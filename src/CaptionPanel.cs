/*
 * A panel whose painting and window messages go through a Decorator obtained from
 * StyleManager.Decorate, with control styles set for double-buffered painting done by the control
 * itself. OnPaint, OnPaintBackground and WndProc each call the decorator's Before hook first; when
 * it returns true the base handling and the After hook are both skipped, otherwise the base runs
 * and then the After hook. The Text and BorderSides setters repaint only when the value actually
 * changes. The nullable gradient colors are stored here but not read by this class.
 */
namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Design;
    using Basis.Windows.Forms.Renderer;

    /// <summary>
    /// CaptionPanel is extended Panel based control with enhanced look.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.Panel))]
    public class CaptionPanel : System.Windows.Forms.Panel, IDecorated
    {        
        private Decorator _Decorator;
        private Border3DSide _BorderSide;
        private Color? _GradientStartColor;
        private Color? _GradientEndColor;

        #region 构造函数
        /// <summary>Initializes a new instance of the <see cref="CaptionPanel"/> class.</summary>
        public CaptionPanel()
        {
            // These flags take effect only after UpdateStyles, which is called once all four are
            // set.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();
            
            this.Initialize();
            // Initialize runs before this, so the decorator is created for a control that already
            // has all border sides and a bold font.
            this._Decorator = StyleManager.Decorate(this);
        }
        #endregion

        /// <summary>Initializes the border sides and the bold caption font.</summary>
        private void Initialize()
        {
            this.BorderSides = Border3DSide.All;
            // Builds a bold copy of whatever font the control currently has, keeping its family
            // and size.
            this.Font = new Font(this.Font, FontStyle.Bold);            
        }

        /// <summary>Gets the default size of the control.</summary>
        protected override Size DefaultSize
        {
            // A new panel starts 220 by 22 pixels unless the caller sizes it.
            get { return new Size(220, 22); }
        }

        /// <summary>Raises the <see cref="OnPaint"/> method.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // A true result means the decorator has done all the painting, so the base paint and
            // AfterPaint do not run.
            if (!this._Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                this._Decorator.AfterPaint(e);
            }
        }

        /// <summary>Raises the <see cref="OnPaintBackground"/> method.</summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!this._Decorator.BeforePaintBackground(e))
            {
                base.OnPaintBackground(e);
                this._Decorator.AfterPaintBackground(e);
            }
        }

        /// <summary>Processes Windows messages.</summary>
        /// <param name="m">The Windows System.Windows.Forms.Message to process.</param>
        [System.Diagnostics.DebuggerStepThrough]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (!this._Decorator.BeforeWndProc(ref m))
            {
                base.WndProc(ref m);
                this._Decorator.AfterWndProc(ref m);
            }
        }

        /// <summary>
        /// Hidden from the property grid and IntelliSense, and never written by the designer; null
        /// means no start color has been set.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Color? GradientStartColor
        {
            get { return this._GradientStartColor; }
            set { this._GradientStartColor = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Color? GradientEndColor
        {
            get { return this._GradientEndColor; }
            set { this._GradientEndColor = value; }
        }

        /// <summary>Gets or sets the text to be shown on the title.</summary>      
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Comparing first avoids a repaint when the same text is assigned again.
                if (base.Text != value)
                {
                    base.Text = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>Gets or sets the border sides.</summary>
        public Border3DSide BorderSides
        {
            get { return this._BorderSide; }
            set
            {
                if (this._BorderSide != value)
                {
                    this._BorderSide = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Implemented explicitly, so the decorator can only be read or replaced through an
        /// IDecorated reference.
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

namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Design;
    using Basis.Windows.Forms.Renderer;
    using Basis.Windows.Forms.Utilities;

    /// <summary>Represents the SeparationBar Class.</summary>
    [ToolboxItem(true)]
    [Designer(typeof(SeparationBarDesigner))]
    public class SeparationBar : System.Windows.Forms.Panel, IDecorated
    {      
        private Decorator _Decorator;
        /// <summary>
        /// Stored only; nothing in this class reacts to it.
        /// </summary>
        private bool _IsCollapsable;//Collapsable是可折叠的
        private bool _Collapsed;//Collapsed是折迭
        private bool _IsHovered;
        /// <summary>
        /// Set on any mouse button and cleared only on MouseUp; a pointer leaving while held keeps
        /// it set.
        /// </summary>
        private bool _IsPressed;//Pressed是按下

        #region 构造函数
        /// <summary>Initializes a new instance of the <see cref="SeparationBar"/> class.</summary>
        public SeparationBar()
        {
            // Same painting styles as Line: all drawing goes through OnPaint, double buffered,
            // repainted on resize.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();

            // The decorator is attached before Initialize, so the Text and Height set there
            // already go through the decorated paint and message paths.
            _Decorator = StyleManager.Decorate(this);

            this.Initialize();
        }
        #endregion

        #region Overrides
        /// <summary>Raises the MouseEnter event.</summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Read through the internal IsHovered property; invalidate so the next paint sees the
            // new state.
            this._IsHovered = true;
            this.Invalidate();
        }

        /// <summary>Raises the MouseLeave event.</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
             
            this._IsHovered = false;
            this.Invalidate();
        }

        /// <summary>Raises the MouseDown event.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Exposed as IsPressed; the repaint lets the pressed look appear at once.
            this._IsPressed = true;
            this.Invalidate();
        }

        /// <summary>Raises the MouseUp event.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Cleared after the base handler, so MouseUp subscribers still see the bar as pressed.
            this._IsPressed = false;
            this.Invalidate();
        }

        /// <summary>Raises the Resize event.</summary>
        protected override void OnResize(EventArgs eventargs)
        {            
            base.OnResize(eventargs);

            // Height is pinned to 20 while width follows the layout. Setting Size raises Resize
            // again, but the second pass finds the same size and stops. Collapsed does not change
            // the height.
            this.Size= new Size(this.Width,20);
        }

        /// <summary>Raises the Paint event.</summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Decorator != null)
            {
                // True from BeforePaint means the decorator drew everything; base painting and
                // AfterPaint are skipped.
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

        /// <summary>Raises the <see cref="OnPaintBackground"/> method.</summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (_Decorator != null)
            {
                // True skips both the base background and AfterPaintBackground.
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

        /// <summary>Processes Windows messages.</summary>
        /// <param name="m">The Windows System.Windows.Forms.Message to process.</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (_Decorator != null)
            {
                // True swallows the message entirely.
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
        #endregion

        Decorator IDecorated.Decorator
        {
            // Setting null through the interface makes the bar paint as a plain Panel.
            get { return this._Decorator; }
            set { this._Decorator = value; }
        }

        /// <summary>Gets or sets the text to be shown in the header.</summary>  
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]//编辑状态（无属性）
        public new string Text
        {
            // Declared with new to make Text browsable and serialized again. Code holding a
            // Control or Panel reference reaches the base Text and skips the Invalidate below.
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        /// <summary>Gets or sets a value indicating whether Collapsable.</summary>    
        [DefaultValue(false)]
        public bool IsCollapsable
        {
            // Changing this value neither repaints nor resizes the bar.
            get { return _IsCollapsable; }
            set { _IsCollapsable = value; }
        }
    
        /// <summary>Gets or sets a value indicating whether Collapsable.Default is false.</summary>    
        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return this._Collapsed; }
            set
            {
                // The guard avoids a repaint when the value is unchanged.
                if (this._Collapsed != value)
                {
                    this._Collapsed = value;
                    this.Invalidate();
                }
            }
        }
 
        /// <summary>Gets a value indicating whether IsHovered.</summary>
        internal bool IsHovered { get { return this._IsHovered; } }

        /// <summary>Gets a value indicating whether IsPressed.</summary>
        internal bool IsPressed { get { return this._IsPressed; } }

        private void Initialize()
        {
            // The Text setter above invalidates, and the decorator is already attached at this
            // point.
            this.Text = "Separator";
            // Matches the height that OnResize enforces, so the first resize does not move the
            // bar's bottom edge.
            this.Height = 20;
        }

        #region 功能屏蔽
        /// <summary>
        /// Gets or sets the shortcut menu associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]//增加该属性，解决了在属性中依然看见的问题
        [EditorBrowsable(EditorBrowsableState.Never)]//编辑，智能提示无属性
        [Browsable(false)]//执行设计，智能提示不会出属性
        public override ContextMenu ContextMenu { get { return base.ContextMenu; } set { base.ContextMenu = value; } }

        /// <summary>
        /// Gets or sets the shortcut menu associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ContextMenuStrip ContextMenuStrip { get { return base.ContextMenuStrip; } set { base.ContextMenuStrip = value; } }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }

        /// <summary>
        /// Gets or sets the background image for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }

        /// <summary>Gets or sets the background image layout as defined in the System.Windows.Forms.ImageLayout enumeration.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the control resizes based on its contents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }

        /// <summary>
        /// Lets the decorator request a repaint through IDecorated.
        /// </summary>
        void IDecorated.Invalidate()
        {
            this.Invalidate();
        } 
        #endregion
    }
}

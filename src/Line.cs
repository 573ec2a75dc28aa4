namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Design;
    using Basis.Windows.Forms.Renderer;
    using Basis.Windows.Forms.Utilities;

    /// <summary>Provides a line control painted by the current style.</summary>
    [ToolboxItem(true)]
    [Designer(typeof(LineDesigner))]
    public class Line : Control, IDecorated
    {
        private Decorator _Decorator;

        #region 构造函数
        /// <summary>Initializes a new instance of the <see cref="Line"/> class.</summary>
        public Line()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and double
            // buffering avoids flicker; ResizeRedraw repaints the whole line after every resize.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Applies the styles set above to an existing window; without it a handle created
            // earlier would keep its old styles.
            this.UpdateStyles();

            // Runs before the decorator is attached, so the Text change here goes through the
            // undecorated branches below.
            this.Initialize();
            // Attaching the decorator last means every paint and message after construction can be
            // intercepted by the style.
            _Decorator = StyleManager.Decorate(this);
        }
        #endregion
        /// <summary>Initializes the control.</summary>
        private void Initialize()
        {
            this.Text = string.Empty;
        }

        /// <summary>Raises the Paint event.</summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The decorator is null when none was attached or it was cleared through
            // IDecorated.Decorator; the control then paints as a plain Control. A true result from
            // BeforePaint means the decorator handled painting, so both base painting and
            // AfterPaint are skipped.
            if (_Decorator != null)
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

        /// <summary>Raises the <see cref="OnPaintBackground"/> method.</summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (_Decorator != null)
            {
                // Same contract as OnPaint: true skips the base background and
                // AfterPaintBackground.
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
                // True from BeforeWndProc swallows the message; neither the base procedure nor
                // AfterWndProc sees it.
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
        /// When overridden in a derived class, gets the required creation parameters
        /// when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                p.Style |= 11;
                // Lets whatever lies beneath the line show through around the painted stroke.
                p.ExStyle |= 0x20; // WS_EX_TRANSPARENT

                return p;
            }
        }

        /// <summary>Raises the Resize event.</summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Height is always forced to one line of text in the current font, so any height set
            // by the caller or designer is replaced. Setting Height raises Resize again, but the
            // second pass computes the same height and stops there.
            int nHeight = DesignerUtils.GetTextHeight(this, ContentAlignment.MiddleLeft, this.Font);
            this.Height = nHeight;
        }

        /// <summary>Occurs when the value of the Text property changes.</summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Control does not repaint on a text change by itself; invalidate so the next paint
            // shows the new text.
            this.Invalidate();
        }

        /// <summary>Gets or sets the decorator object associated with the control.</summary>
        Decorator IDecorated.Decorator
        {
            // Exposed only through the interface so the style system can replace the decorator;
            // setting null makes the control paint without styling.
            get { return this._Decorator; }
            set { this._Decorator = value; }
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
        /// Lets the decorator request a repaint through IDecorated without access to the control's
        /// public API.
        /// </summary>
        void IDecorated.Invalidate()
        {
            this.Invalidate();
        }
        #endregion
    }
}

/*
 * A Panel with a fixed height of 55 pixels whose painting and window messages pass through a
 * Decorator. The Decorator comes from StyleManager when the panel is constructed. Each overridden
 * handler asks the decorator first; if its Before call returns true, both the base handling and
 * the After call are skipped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms
{
    [ToolboxItem(true), ToolboxBitmap(typeof(Panel))]
    public class DescriptionPanel : System.Windows.Forms.Panel, Renderer.IDecorated
    {
        Renderer.Decorator _Decorator;
        Icon _Icon;

        public DescriptionPanel()
        {
            // The control is double-buffered, repainted on every resize, and painted entirely in
            // WM_PAINT.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();

            _Decorator = Renderer.StyleManager.Decorate(this);

            Text = "Descriptiontext";
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Every size change resets the height to 55, matching DefaultSize, so only the width
            // can really change.
            Height = 55;
        }
        protected override System.Drawing.Size DefaultSize { get { return new Size(100,55); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                _Decorator.AfterPaint(e);

            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!_Decorator.BeforePaintBackground(e))
            {
                base.OnPaintBackground(e);
                _Decorator.AfterPaintBackground(e);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        protected override void WndProc(ref Message m)
        {
            if (!_Decorator.BeforeWndProc(ref m))
            {
                base.WndProc(ref m);
                _Decorator.AfterWndProc(ref m);
            }
        }

        /// <summary>
        /// Overridden only to show Text in the designer and serialize it; the constructor's default
        /// is "Descriptiontext".
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        /// <summary>
        /// The icon is only stored; nothing in this class reads it.
        /// </summary>
        public Icon Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }
        #region IDecorated Member

        /// <summary>
        /// Lets the style system read or swap the decorator; the paint and message handlers use
        /// whichever one is set, without checking for null.
        /// </summary>
        Renderer.Decorator Renderer.IDecorated.Decorator
        {
            get
            {
                return _Decorator;
            }
            set
            {
                _Decorator = value;
            }
        }

        void Renderer.IDecorated.Invalidate()
        {
            Invalidate();
        }
        #endregion
    }
}

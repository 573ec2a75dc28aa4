namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Renderer;

    /// <summary>
    /// Panel under a group of controls whose border and padding come from the current style.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(Panel))]
    public class BackgroundPanel : Panel, IDecorated
    {
        private Decorator _Decorator;
        private Padding? _OverridePadding;

        public BackgroundPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
            _Decorator = StyleManager.Decorate(this);
        }

        /// <summary>
        /// Padding that replaces the one the decorator chooses; null leaves it to the decorator.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Padding? OverridePadding
        {
            get { return _OverridePadding; }
            set
            {
                _OverridePadding = value;
                if (value.HasValue)
                    Padding = value.Value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                if (_Decorator != null)
                    _Decorator.AfterPaint(e);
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
        /// Draws a one-pixel frame round the panel when it has padding to hold it.
        /// </summary>
        internal void PaintBorder(Graphics g, Color color)
        {
            if (Padding == Padding.Empty)
                return;
            using (Pen pen = new Pen(color))
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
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

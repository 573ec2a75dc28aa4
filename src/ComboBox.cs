namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Renderer;

    /// <summary>Combo box drawn by the current style: window messages pass through its decorator.</summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public class ComboBox : System.Windows.Forms.ComboBox, IDecorated
    {
        private Decorator _Decorator;

        public ComboBox()
        {
            _Decorator = StyleManager.Decorate(this);
        }

        protected override void WndProc(ref Message m)
        {
            if (_Decorator == null || !_Decorator.BeforeWndProc(ref m))
            {
                base.WndProc(ref m);
                if (_Decorator != null)
                    _Decorator.AfterWndProc(ref m);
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

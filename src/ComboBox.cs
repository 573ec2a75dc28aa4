/*
 * Combo box that is decorated at construction and exposes its decorator through IDecorated.
 */
namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using Basis.Windows.Forms.Renderer;

    /// <summary>Combo box decorated by the current style.</summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public class ComboBox : System.Windows.Forms.ComboBox, IDecorated
    {
        private Decorator _Decorator;

        public ComboBox()
        {
            // Keeps what StyleManager.Decorate returns; IDecorated can read or replace it later.
            _Decorator = StyleManager.Decorate(this);
        }

        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set { _Decorator = value; }
        }
    }
}

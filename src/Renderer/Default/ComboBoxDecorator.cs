using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	class ComboBoxDecorator : Decorator
	{
        private readonly ComboBox _Control;

        public ComboBoxDecorator(System.Windows.Forms.Control control)
			: base(control)
		{
			// Stores _Control this decoration is applied to.
			_Control = control as ComboBox;
			// When applied to null, do nothing.
			if (_Control == null)
				return;

			// Forces the standard drawing style so the default theme shows a normal combo box.
			_Control.FlatStyle = FlatStyle.Standard;
		}
	}
}

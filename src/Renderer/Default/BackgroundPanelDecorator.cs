using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Gives a BackgroundPanel a one-pixel padding, unless the panel overrides it, and draws a
	/// ControlDark frame in it.
	/// </summary>
	internal class BackgroundPanelDecorator : Decorator
	{
		private readonly BackgroundPanel _Control;

		public BackgroundPanelDecorator(Control control)
			: base(control)
		{
			_Control = control as BackgroundPanel;
			_Control.Padding = _Control.OverridePadding ?? new Padding(1);
		}

		public override void AfterPaintBackground(PaintEventArgs e)
		{
			_Control.PaintBorder(e.Graphics, SystemColors.ControlDark);
		}
	}
}

using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Gives a BackgroundPanel a one-pixel padding, unless the panel overrides it, and draws the
	/// palette's editor border in it.
	/// </summary>
	internal class BackgroundPanelDecorator : Decorator
	{
		private readonly BackgroundPanel _Control;

		public BackgroundPanelDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
			_Control = control as BackgroundPanel;
			_Control.Padding = _Control.OverridePadding ?? new Padding(1);
		}

		public override void AfterPaintBackground(PaintEventArgs e)
		{
			_Control.PaintBorder(e.Graphics, ColorTable.EditorBorder);
		}
	}
}

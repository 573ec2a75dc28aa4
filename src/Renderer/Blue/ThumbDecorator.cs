using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Paints a track bar thumb with the palette's button gradient and border for its state.
	/// </summary>
	internal class ThumbDecorator : Decorator
	{
		private readonly Thumb _Control;

		public ThumbDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
			_Control = control as Thumb;
		}

		public override bool BeforePaintBackground(PaintEventArgs e)
		{
			PaintEventArgs args = new PaintEventArgs(e.Graphics, _Control.ClientRectangle);
			PaintType type = !_Control.Enabled ? PaintType.Disabled
				: _Control.IsPressed ? PaintType.Pressed
				: _Control.IsHovered ? PaintType.MouseOver : PaintType.Normal;
			PaintGradientBack(args, type);
			PaintGradientBorder(args, type);
			return true;
		}
	}
}

using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Track bar decoration: the palette's font and glyphs; its thumb has its own decorator.
	/// </summary>
	internal class TrackBarDecorator : Decorator
	{
		public TrackBarDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
		}
	}
}

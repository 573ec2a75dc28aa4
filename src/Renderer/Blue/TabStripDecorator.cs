using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Tab strip decoration: the palette's font and the close and drop-down glyphs.
	/// </summary>
	internal class TabStripDecorator : Decorator
	{
		public TabStripDecorator(Control control, BaseColorTable colorTable)
			: base(control, colorTable)
		{
		}
	}
}

using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Professional tool strip renderer that draws with the Blue palette, installed for the whole
	/// process by the Blue provider.
	/// </summary>
	internal class ToolbarRenderer : ToolStripProfessionalRenderer
	{
		public ToolbarRenderer(BaseColorTable colorTable)
			: base(colorTable)
		{
			RoundedEdges = false;
		}
	}
}

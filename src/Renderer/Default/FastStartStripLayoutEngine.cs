using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Stacks the items of a FastStartStrip from the top, each centred across the strip.
	/// </summary>
	internal class FastStartStripLayoutEngine : LayoutEngine
	{
		private readonly FastStartStrip _Strip;

		public FastStartStripLayoutEngine(FastStartStrip strip)
		{
			_Strip = strip;
		}

		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			Rectangle bounds = _Strip.DisplayRectangle;
			int y = bounds.Top;
			foreach (ToolStripItem item in _Strip.Items)
			{
				if (!item.Available)
					continue;
				if (item.AutoSize)
					item.Size = item.GetPreferredSize(bounds.Size);
				_Strip.SetItemPosition(item, new Point(bounds.Left + (bounds.Width - item.Width) / 2, y));
				y += item.Height;
			}
			// The strip's own size does not depend on its items, so the parent need not lay out again.
			return false;
		}
	}
}

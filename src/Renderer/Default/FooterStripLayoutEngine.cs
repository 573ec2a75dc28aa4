using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Lays out a DocumentStrip in one row: left-aligned items from the left edge, right-aligned
	/// items from the right edge inwards, each vertically centred.
	/// </summary>
	internal class FooterStripLayoutEngine : LayoutEngine
	{
		private readonly DocumentStrip _Strip;

		public FooterStripLayoutEngine(DocumentStrip strip)
		{
			_Strip = strip;
			// A custom engine reports no preferred size, so an auto-sized strip would shrink to
			// its padding; the strip keeps its own height instead.
			_Strip.AutoSize = false;
		}

		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			Rectangle bounds = _Strip.DisplayRectangle;
			int left = bounds.Left;
			int right = bounds.Right;
			foreach (ToolStripItem item in _Strip.Items)
			{
				if (!item.Available)
					continue;
				if (item.AutoSize)
					item.Size = item.GetPreferredSize(bounds.Size);
				int y = bounds.Top + (bounds.Height - item.Height) / 2;
				if (item.Alignment == ToolStripItemAlignment.Right)
				{
					right -= item.Width;
					_Strip.SetItemPosition(item, new Point(right, y));
				}
				else
				{
					_Strip.SetItemPosition(item, new Point(left, y));
					left += item.Width;
				}
			}
			// The strip's own size does not depend on its items, so the parent need not lay out again.
			return false;
		}
	}
}

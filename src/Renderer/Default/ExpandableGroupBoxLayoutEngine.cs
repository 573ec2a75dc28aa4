/*
 * Places the items of an expandable group box's strip in one row. Left-aligned items run from the
 * left edge after the first OverJumpedEntries of them are skipped. They stop at the first item
 * that would reach into the space kept for the close and expand buttons, and every later left item
 * is hidden. All other items are stacked from the right edge inward.
 */
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;

namespace Basis.Windows.Forms.Renderer.Default
{
    internal class ExpandableGroupBoxLayoutEngine : LayoutEngine
    {
        public const int MOVEMENT = 14;

        private Basis.Windows.Forms.GroupBox.BaseGroupStrip _Strip;
        private ExpandableGroupBox _Control;

        public ExpandableGroupBoxLayoutEngine(Basis.Windows.Forms.GroupBox.BaseGroupStrip strip, ExpandableGroupBox control)
        {
            this._Strip = strip;
            this._Control = control;
        }
        
        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            Rectangle bounds = _Strip.DisplayRectangle;
            Point leftCurrent = bounds.Location;
            Point rightCurrent = new Point(bounds.Width, 0);
            int overJumped = 0;
            int count = 0;
            bool overflowed = false;

            for (int i = 0; i < _Strip.Items.Count; i++)
            {
                ToolStripItem item = _Strip.Items[i];

                if (item.Alignment == ToolStripItemAlignment.Left)
                {
                    // The first OverJumpedEntries left-aligned items are hidden and skipped, so
                    // the visible run starts after them.
                    if(overJumped < _Strip.OverJumpedEntries)
                    {
                        item.Available = false;
                        overJumped++;
                        continue;
                    }

                    item.Available = true;

                    if (item.AutoSize)
                    {
                        Size preferredSize = item.GetPreferredSize(bounds.Size);
                        // Auto-sized items keep their preferred width but take the strip's full
                        // height, so every item fills the row.
                        preferredSize.Height = bounds.Height;
                        item.Size = preferredSize;
                    }

                    // After one item overflows, every later left item is hidden even if it is
                    // smaller and would fit, so the visible run stays unbroken.
                    if (overflowed)
                    {
                        item.Available = false;
                    }
                    else if (leftCurrent.X + item.Width > _Strip.Width -
                        (_Control.CloseButton.Width + _Control.ExpandButton.Width + count))
                    {
                        item.Available = false;
                        overflowed = true;
                    }
                        
                        
                    if (item.Available)
                    {
                        _Strip.SetItemPosition(item, new Point(leftCurrent.X, leftCurrent.Y));
                        leftCurrent.X += item.Width;
                    }
                }
                else
                {
                    if (item.AutoSize)
                    {
                        Size preferredSize = item.GetPreferredSize(bounds.Size);
                        preferredSize.Height = bounds.Height;
                        item.Size = preferredSize;
                    }
                    // Each right item is placed with its right edge at the cursor, and the cursor
                    // then moves left by the item's width.
                    _Strip.SetItemPosition(item, new Point(rightCurrent.X - item.Width, rightCurrent.Y));
                    rightCurrent.X -= item.Width;
                }
            }

            // Returning false tells the layout caller that the parent does not need another layout
            // pass.
            return false;
        }
    }
}

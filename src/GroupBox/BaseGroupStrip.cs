using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Basis.Windows.Forms.GroupBox
{
    /// <summary>
    /// The strip of page buttons shared by TabStrip and ExpandableGroupBox. A decorator may set the
    /// layout engine; OverJumpedEntries is the number of leading page buttons scrolled out.
    /// </summary>
    internal class PageStrip : ToolStrip
    {
        private LayoutEngine _Engine;
        private ToolStripItem _Clicked;

        internal int OverJumpedEntries { get; set; }

        internal ToolStripButton SelectedButton { get; set; }

        internal LayoutEngine Engine
        {
            set { _Engine = value; }
        }

        public override LayoutEngine LayoutEngine
        {
            get { return _Engine ?? base.LayoutEngine; }
        }

        /// <summary>
        /// The page buttons now shown (those with a page in Tag), without the built-in buttons.
        /// </summary>
        internal List<ToolStripItem> DisplayedItemList
        {
            get
            {
                var list = new List<ToolStripItem>();
                foreach (ToolStripItem item in DisplayedItems)
                    if (item.Tag != null)
                        list.Add(item);
                return list;
            }
        }

        internal void SetItemPosition(ToolStripItem item, Point point)
        {
            // Mono lays out in the middle of Items.Clear(), when some items have lost their owner.
            if (item.Owner == this)
                SetItemLocation(item, point);
        }

        internal void RefreshDisplayedItems()
        {
            PerformLayout();
            Invalidate();
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            _Clicked = e.ClickedItem;
            base.OnItemClicked(e);
        }

        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);
            e.Item.Click -= Item_Click;
            e.Item.Click += Item_Click;
        }

        /// <summary>
        /// A click raises ItemClicked before the item's Click; Mono's PerformClick raises only
        /// Click, so then the strip raises ItemClicked itself.
        /// </summary>
        private void Item_Click(object sender, EventArgs e)
        {
            var item = (ToolStripItem)sender;
            if (_Clicked != item && item.Owner == this)
                OnItemClicked(new ToolStripItemClickedEventArgs(item));
            _Clicked = null;
        }
    }

    /// <summary>
    /// The group button strip of an ExpandableGroupBox; a group button can be dragged to another
    /// place. While dragging, DragIndex is the group index the button would be dropped before.
    /// </summary>
    internal class BaseGroupStrip : PageStrip
    {
        private ToolStripItem _DragItem;
        private Point _DownAt;

        public BaseGroupStrip(ExpandableGroupBox box)
        {
            Box = box;
            DragIndex = -1;
        }

        internal ExpandableGroupBox Box { get; private set; }

        internal bool IsDragging { get; private set; }

        internal int DragIndex { get; private set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _DragItem = e.Button == MouseButtons.Left ? GetItemAt(e.Location) : null;
            _DownAt = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var drag = SystemInformation.DragSize;
            if (_DragItem != null && _DragItem.Tag is GroupPanel && e.Button == MouseButtons.Left
                && (Math.Abs(e.X - _DownAt.X) > drag.Width || Math.Abs(e.Y - _DownAt.Y) > drag.Height))
            {
                var panel = _DragItem.Tag;
                _DragItem = null;
                IsDragging = true;
                DoDragDrop(panel, DragDropEffects.Move);
                IsDragging = false;
                DragIndex = -1;
                Invalidate();
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (!(e.Data.GetData(typeof(GroupPanel)) is GroupPanel))
                return;
            e.Effect = DragDropEffects.Move;
            var x = PointToClient(new Point(e.X, e.Y)).X;
            var index = -1;
            foreach (var item in DisplayedItemList)
            {
                index = Box.Groups.IndexOf((GroupPanel)item.Tag);
                if (x < item.Bounds.X + item.Width / 2)
                    break;
                index++;
            }
            DragIndex = index;
            Invalidate();
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            DragIndex = -1;
            Invalidate();
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            var panel = e.Data.GetData(typeof(GroupPanel)) as GroupPanel;
            var index = Box.Groups.IndexOf(panel);
            if (index < 0 || DragIndex < 0)
                return;
            var to = DragIndex > index ? DragIndex - 1 : DragIndex;
            Box.Groups.Move(panel, to);
            Items.Remove(panel.Item);
            Items.Insert(to, panel.Item);
        }
    }
}

namespace Basis.Windows.Forms
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Design;
    using Basis.Windows.Forms.Renderer;

    /// <summary>
    /// Vertical list of command buttons, first item at the top. A click on an item raises
    /// ItemClick.
    /// </summary>
    [ToolboxItem(true)]
    [Designer(typeof(ButtonListDesigner))]
    public class ButtonList : ScrollableControl, IDecorated
    {
        private Decorator _Decorator;
        private readonly ButtonListItemCollection _Items;

        public event ButtonListItemEventHandler ItemClick;

        public ButtonList()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
            AutoScroll = true;
            _Items = new ButtonListItemCollection(this);
            _Decorator = StyleManager.Decorate(this);
        }

        protected override Size DefaultSize
        {
            get { return new Size(150, 200); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonListItemCollection Items
        {
            get { return _Items; }
        }

        internal void OnItemClick(ButtonListItem item)
        {
            if (ItemClick != null)
                ItemClick(this, new ButtonListItemEventArgs(item));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                if (_Decorator != null)
                    _Decorator.AfterPaint(e);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaintBackground(e))
            {
                base.OnPaintBackground(e);
                if (_Decorator != null)
                    _Decorator.AfterPaintBackground(e);
            }
        }

        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set { _Decorator = value; }
        }

        void IDecorated.Invalidate()
        {
            Invalidate();
        }
    }

    /// <summary>
    /// The items of a ButtonList; adding or removing one adds it to or removes it from the list's
    /// controls, docked below the items before it.
    /// </summary>
    public class ButtonListItemCollection : Collection<ButtonListItem>
    {
        private readonly ButtonList _Owner;

        internal ButtonListItemCollection(ButtonList owner)
        {
            _Owner = owner;
        }

        protected override void InsertItem(int index, ButtonListItem item)
        {
            base.InsertItem(index, item);
            item.Dock = DockStyle.Top;
            _Owner.Controls.Add(item);
            // Docking runs from the last child to the first, so item 0 must be the last child.
            _Owner.Controls.SetChildIndex(item, Count - 1 - index);
        }

        protected override void RemoveItem(int index)
        {
            _Owner.Controls.Remove(this[index]);
            base.RemoveItem(index);
        }
    }
}

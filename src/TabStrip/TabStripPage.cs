using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Basis.Windows.Forms.TabStrip
{
    /// <summary>
    /// A page of a TabStrip. PropertyChanged reports Text, ToolTipText, Icon, VisibleIndex and,
    /// for Closable, "CanClose", the name the strip listens for.
    /// </summary>
    [ToolboxItem(false)]
    public class TabStripPage : ContainerControl, INotifyPropertyChanged
    {
        private Icon _Icon;
        private string _ToolTipText;
        private bool _Closable = true;
        private int _VisibleIndex = -1;
        private bool _Updating;

        /// <summary>
        /// The page fills the strip's content area unless placed by anchors.
        /// </summary>
        public TabStripPage()
        {
            Key = Guid.NewGuid().ToString();
            Dock = DockStyle.Fill;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal ToolStripItem Item { get; set; }

        internal TabStrip TabStrip { get; set; }

        /// <summary>
        /// Identifies the page in the strip; separate from Name.
        /// </summary>
        public string Key { get; set; }

        public Icon Icon
        {
            get { return _Icon; }
            set { _Icon = value; OnPropertyChanged("Icon"); }
        }

        [DefaultValue(true)]
        public bool Closable
        {
            get { return _Closable; }
            set { _Closable = value; OnPropertyChanged("CanClose"); }
        }

        public string ToolTipText
        {
            get { return _ToolTipText; }
            set { _ToolTipText = value; OnPropertyChanged("ToolTipText"); }
        }

        /// <summary>
        /// Position among the tabs; -1 lets the strip put the page last.
        /// </summary>
        [DefaultValue(-1)]
        public int VisibleIndex
        {
            get { return _VisibleIndex; }
            set { _VisibleIndex = value; OnPropertyChanged("VisibleIndex"); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; OnPropertyChanged("Text"); }
        }

        /// <summary>
        /// Suppresses PropertyChanged until EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _Updating = true;
        }

        public void EndUpdate()
        {
            _Updating = false;
        }

        internal void ShowContextMenu(Point screenLocation)
        {
            ContextMenuStrip.Show(screenLocation);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (!_Updating && PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The pages of a TabStrip. BeforePageRemoved comes for Remove and RemoveAt; Clear raises
    /// AfterPageRemoved for every page and then AfterCleared.
    /// </summary>
    public class TabStripPageCollection : CollectionBase
    {
        private TabStripPage[] _Cleared;

        internal event EventHandler<TabStripPageEventArgs> AfterPageAdded;
        internal event EventHandler<TabStripPageEventArgs> AfterPageRemoved;
        internal event EventHandler<TabStripPageEventArgs> BeforePageRemoved;
        internal event EventHandler AfterCleared;

        public TabStripPage this[int index]
        {
            get { return (TabStripPage)List[index]; }
        }

        /// <summary>
        /// The page with this Key, or null.
        /// </summary>
        public TabStripPage this[string key]
        {
            get { return InnerList.Cast<TabStripPage>().FirstOrDefault(p => p.Key == key); }
        }

        public void Add(TabStripPage page)
        {
            List.Add(page);
        }

        public void Remove(TabStripPage page)
        {
            List.Remove(page);
        }

        public bool Contains(TabStripPage page)
        {
            return List.Contains(page);
        }

        public int IndexOf(TabStripPage page)
        {
            return List.IndexOf(page);
        }

        /// <summary>
        /// Orders the pages by VisibleIndex, keeping the order of equal ones.
        /// </summary>
        internal void Sort()
        {
            var pages = InnerList.Cast<TabStripPage>().OrderBy(p => p.VisibleIndex).ToArray();
            InnerList.Clear();
            InnerList.AddRange(pages);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            Raise(AfterPageAdded, value);
        }

        protected override void OnRemove(int index, object value)
        {
            base.OnRemove(index, value);
            Raise(BeforePageRemoved, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            Raise(AfterPageRemoved, value);
        }

        protected override void OnClear()
        {
            base.OnClear();
            _Cleared = InnerList.Cast<TabStripPage>().ToArray();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            foreach (var page in _Cleared)
                Raise(AfterPageRemoved, page);
            if (AfterCleared != null)
                AfterCleared(this, EventArgs.Empty);
        }

        private void Raise(EventHandler<TabStripPageEventArgs> handler, object page)
        {
            if (handler != null)
                handler(this, new TabStripPageEventArgs((TabStripPage)page));
        }
    }
}

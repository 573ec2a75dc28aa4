/*
 * Defines a container panel that is keyed by its control Name and a typed collection that owns
 * such panels. Each panel raises PropertyChanged when its Icon, CanClose, ToolTipText or Text is
 * set. It finds its own Index through the collection that holds it. The collection sets that
 * back-reference on insert and raises internal events around adds, removals and clears. Move
 * reorders without raising any of them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;

namespace Basis.Windows.Forms.GroupBox
{
    [TypeConverter(typeof(GroupPanelConverter))]
    [ToolboxItem(false)]
    public class GroupPanel : ContainerControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set and read only from internal code; the panel itself never uses it.
        /// </summary>
        private ToolStripItem _Item;
        private Icon _Icon;
        private ContextMenuStrip _ContextMenuStrip;
        /// <summary>
        /// Assigned by GroupPanelCollection.OnInsertComplete; Index depends on it.
        /// </summary>
        private GroupPanelCollection _ParentCollection;
        private string _ToolTipText;
        private bool _CanClose;

        /// <summary>
        /// A GUID key gives each default panel a distinct Name, which matters because the name
        /// lookups in GroupPanelCollection return only the first match.
        /// </summary>
        public GroupPanel()
        {
            this.Key = Guid.NewGuid().ToString();
            base.Text = "GroupPanel";
            _CanClose = true;
        }

        /// <summary>
        /// The key is not checked for uniqueness, so a duplicate hides the later panel from
        /// this[string].
        /// </summary>
        public GroupPanel(string key, string text)
        {
            this.Key = key;
            base.Text = text;
            _CanClose = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal ToolStripItem Item
        {
            get { return _Item; }
            set { _Item = value; }
        }

        internal GroupPanelCollection ParentCollection
        {
            get { return _ParentCollection; }
            set { _ParentCollection = value; }
        }

        /// <summary>
        /// Key and Name share one storage, so setting either changes both, and neither raises
        /// PropertyChanged.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public Icon Icon
        {
            get { return _Icon; }
            set
            {
                _Icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// IndexOf is a linear search, so this costs O(n); it gives -1 both with no collection and
        /// when the collection no longer holds the panel.
        /// </summary>
        public int Index
        {
            get
            {
                if (this.ParentCollection != null)
                    return this.ParentCollection.IndexOf(this);

                return -1;
            }
        }

        public bool CanClose
        {
            get { return _CanClose; }
            set
            {
                _CanClose = value;
                this.OnPropertyChanged("CanClose");
            }
        }

        public string ToolTipText
        {
            get { return _ToolTipText; }
            set
            {
                _ToolTipText = value;
                this.OnPropertyChanged("ToolTipText");
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                this.OnPropertyChanged("Text");
            }
        }

        #region Not Browseable Properties

        /// <summary>
        /// Hidden from the property grid and from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get => base.BackColor;
            set => base.BackColor = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Padding Padding
        {
            get => base.Padding;
            set => base.Padding = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ContextMenu ContextMenu
        {
            get { return base.ContextMenu; }
            set { base.ContextMenu = value; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            // The menu is kept in this class's own field, and the base setter is never called.
            get => _ContextMenuStrip;
            set => _ContextMenuStrip = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set 
            { 
                // The assigned value is discarded, so Dock stays Fill whatever a caller passes.
                value = DockStyle.Fill;
                base.Dock = value; 
            }
        }

        #endregion

        /// <summary>
        /// Notifies even when the new value equals the old one, because no setter compares values.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class GroupPanelCollection : CollectionBase
    {
        internal event EventHandler<GroupPanelEventArgs> AfterPageAdded;
        internal event EventHandler<GroupPanelEventArgs> AfterPageRemoved;
        internal event EventHandler<GroupPanelEventArgs> BeforePageRemoved;
        internal event EventHandler AfterCleared;

        /// <summary>
        /// CollectionBase calls this after a successful Add or Insert. Values of other types are
        /// stored but get no parent and raise no event.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            GroupPanel panel = value as GroupPanel;
            if (panel != null)
            {
                panel.ParentCollection = this;
                if (AfterPageAdded != null)
                {
                    AfterPageAdded(this, new GroupPanelEventArgs(panel));
                }
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // The item is already gone from the list here, so handlers see the collection after
            // removal.
            base.OnRemoveComplete(index, value);
            if (AfterPageRemoved != null)                  
            {
                AfterPageRemoved(this, new GroupPanelEventArgs((GroupPanel)value));
            }
        }

        protected override void OnClear()
        {
            // Clear raises only AfterCleared, never the per-page removal events.
            base.OnClear();
            if (AfterCleared != null)
            {
                AfterCleared(this, new EventArgs());
            }
        }

        public void Add(GroupPanel item)
        {
            List.Add(item);
        }

        public void Insert(int index, GroupPanel item)
        {
            List.Insert(index, item);
        }

        public void Remove(GroupPanel item)
        {
            // This is raised before membership is checked.
            if (BeforePageRemoved != null)
            {
                BeforePageRemoved(this, new GroupPanelEventArgs(item));
            }
            // For an item not in the list, CollectionBase throws ArgumentException here, after the
            // event has already fired.
            List.Remove(item);
        }

        /// <summary>
        /// Indexed removal is routed through Remove so BeforePageRemoved still fires; a bad index
        /// throws from the indexer.
        /// </summary>
        public new void RemoveAt(int index) => Remove(this[index]);

        /// <summary>
        /// Works on InnerList, so no events fire and ParentCollection is unchanged. The index
        /// applies after removal: for [A,B,C], Move(A,2) removes A to give [B,C], then inserts at 2
        /// to give [B,C,A].
        /// </summary>
        internal void Move(GroupPanel item, int index)
        {
            InnerList.Remove(item);
            InnerList.Insert(index, item);
        }

        public GroupPanel this[int index] => (GroupPanel)List[index];

        /// <summary>
        /// Returns the first panel whose Name matches, or null if none does.
        /// </summary>
        public GroupPanel this[string name]
        {
            get
            {
                foreach (GroupPanel item in List)
                {
                    if (item.Name == name)
                        return item;
                }
                return null;
            }
        }

        public int IndexOf(GroupPanel item)
        {
            return List.IndexOf(item);
        }

        public bool Contains(GroupPanel item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Key is the Name, so this matches the same panels as the string indexer.
        /// </summary>
        public bool Contains(string key)
        {
            foreach (GroupPanel item in this.List)
            {
                if (item.Key == key)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

/*
 * Wraps an ExtendedListView inside an EmbedControlHost, so the host supplies border, padding and
 * back color while the inner list view does the listing. Initialize builds and embeds the inner
 * control, and WireEvents subscribes to its events. Each handler then raises the wrapper's own
 * event of the same name, with the wrapper as sender. Collections and most display settings pass
 * straight through to the inner control, so reading or changing them acts on it directly. The
 * border overrides keep ShowBorder, BorderWidth and Padding in step.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms
{
    /// <summary>
    /// Listenansicht.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.ListView))]
    public class ListView : EmbedControlHost 
    {
        #region -- Private Fields  ----------------------------------------

        /// <summary>
        /// Created once in Initialize; every pass-through property and the event wiring use it.
        /// </summary>
        Basis.Windows.Forms.ExtendedControls.ExtendedListView _ListView;
        bool _Border;
        #endregion
        
        #region -- Events   ----------------------------------------
        /// <summary>
        /// Raised from the inner control's events with this wrapper as sender, so subscribers never
        /// see the inner list view as sender.
        /// </summary>
        public event ListViewItemSelectionChangedEventHandler ItemSelectionChanged;
        public event ItemCheckEventHandler ItemCheck;
        public event ItemCheckedEventHandler ItemChecked;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler ItemActivate;
        #endregion
        
        #region -- Constructor   ----------------------------------------
        public ListView() 
        {
            Initialize();
        }
        #endregion

        #region -- Private Methods   ----------------------------------------

        void Initialize()
        {
            _Border = true;

            // The inner control draws no border of its own and keeps its selection highlighted
            // after losing focus. It shows columns in details view, and the user cannot reorder
            // them.
            _ListView = new Basis.Windows.Forms.ExtendedControls.ExtendedListView();
            _ListView.AutoSize = false;
            _ListView.BorderStyle = BorderStyle.None;
            _ListView.HideSelection = false;
            _ListView.GridLines = false;
            _ListView.View = View.Details;
            _ListView.AllowColumnReorder = false;

            // Hands the list view to the host; the container padding of 0 set next lets it fill
            // the container completely.
            EmbeddedControl = _ListView;

            EmbedContainer.Padding = new Padding(0);
        }
        #endregion

        #region -- Protected Methods   ----------------------------------------

        /// <summary>
        /// Allows to specify what the default size should be.
        /// </summary>
        protected override System.Drawing.Size DefaultSize { get { return new Size(100, 100); } }

        /// <summary>
        /// Attaches the events.
        /// </summary>
        protected override void WireEvents()
        {
            // Base wiring runs first; the five subscriptions below connect the inner control's
            // events to the forwarding handlers further down.
            base.WireEvents();
            _ListView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
            _ListView.ItemActivate +=new EventHandler(ListView_ItemActivate);
            _ListView.ItemCheck += new ItemCheckEventHandler(ListView_ItemCheck);
            _ListView.ItemChecked += new ItemCheckedEventHandler(ListView_ItemChecked);
            _ListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(ListView_ItemSelectionChanged);
        }

        /// <summary>
        /// A disabled or read-only control gets BackColorDisabled, otherwise BackColorDefault. The
        /// result is assigned to BackColor on every call, not only when it changes.
        /// </summary>
        protected override void ValidateBackColor()
        {
            Color backcolor = this.BackColorDefault;

            if ((!Enabled) || ReadOnly)
            {
                backcolor = this.BackColorDisabled;
            }
            this.BackColor = backcolor;
        }


        #region --Eigenschaft(BorderWidth) ---
        /// <summary>
        /// Padding follows BorderWidth on all four sides only while ShowBorder is true; for
        /// example, BorderWidth 2 gives Padding(2, 2, 2, 2). With ShowBorder false, the padding
        /// keeps its earlier value.
        /// </summary>
        protected override void OnBorderWidthChanged(System.EventArgs e)
        {
            base.OnBorderWidthChanged(e);

            if (ShowBorder)
            {
                this.Padding = new Padding(BorderWidth);
            }
        }
        #endregion
        #endregion

        #region -- Public Instance Properties   ----------------------------------------
        [DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowBorder
        {
            get { return _Border; }
            set 
            {
                _Border = value;
                // True reassigns the current BorderWidth unchanged, while false sets it to 0.
                // Turning ShowBorder off and then on again therefore leaves BorderWidth at 0 until
                // it is set again.
                BorderWidth = _Border ? BorderWidth : 0;
            }
        }

        /// <summary>
        /// Returns the inner control's own collection, so items added here appear directly in the
        /// list view. Content serialization and the standard collection editor let the designer
        /// edit and save the items.
        /// </summary>
        [MergableProperty(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        [Editor("System.Windows.Forms.Design.ListViewItemCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public System.Windows.Forms.ListView.ListViewItemCollection Items { get { return _ListView.Items; } }

        [Localizable(true), MergableProperty(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("System.Windows.Forms.Design.ListViewGroupCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public ListViewGroupCollection Groups { get { return _ListView.Groups; } }
        [MergableProperty(false), Localizable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("System.Windows.Forms.Design.ColumnHeaderCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public System.Windows.Forms.ListView.ColumnHeaderCollection Columns { get { return _ListView.Columns; } }
        /// <summary>
        /// These selection and check collections are for runtime use only: they are hidden from the
        /// property grid and not serialized.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Windows.Forms.ListView.SelectedIndexCollection SelectedIndices { get { return _ListView.SelectedIndices; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems { get { return _ListView.SelectedItems; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Windows.Forms.ListView.CheckedIndexCollection CheckedIndices { get { return _ListView.CheckedIndices; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Windows.Forms.ListView.CheckedListViewItemCollection CheckedItems { get { return _ListView.CheckedItems; } }

        /// <summary>
        /// Pass-throughs with no state of their own; the values live only in the inner list view.
        /// </summary>
        public ColumnHeaderStyle HeaderStyle { get { return _ListView.HeaderStyle; } set { _ListView.HeaderStyle = value; } }
        public bool MultiSelect { get { return _ListView.MultiSelect; } set { _ListView.MultiSelect = value; } }
        public bool ShowGroups { get { return _ListView.ShowGroups; } set { _ListView.ShowGroups = value; } }
        public bool ShowItemToolTips { get { return _ListView.ShowItemToolTips; } set { _ListView.ShowItemToolTips = value; } }
        public bool CheckBoxes { get { return _ListView.CheckBoxes; } set { _ListView.CheckBoxes = value; } }
        public bool Scrollable { get { return _ListView.Scrollable; } set { _ListView.Scrollable = value; } }
        public SortOrder Sorting { get { return _ListView.Sorting; } set { _ListView.Sorting = value; } }
        #endregion

        #region -- Public Instance Methods   ----------------------------------------
        /// <summary>
        /// Delegates to the inner list view's Clear.
        /// </summary>
        public void Clear()
        {
            _ListView.Clear();
        }
        #endregion

        #region -- Private Event Handlers   ----------------------------------------
        /// <summary>
        /// The null check skips raising the event when nobody has subscribed, and the inner
        /// control's event args are passed on unchanged. Each of the handlers below works the same
        /// way.
        /// </summary>
        void ListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (this.ItemSelectionChanged != null)
            {
                ItemSelectionChanged(this, e);
            }
        }

        void ListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (this.ItemChecked != null)
            {
                ItemChecked(this, e);
            }
        }

        void ListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.ItemCheck != null)
            {
                ItemCheck(this, e);
            }
        }

        void ListView_ItemActivate(object sender, EventArgs e)
        {
            if (this.ItemActivate != null)
            {
                ItemActivate(this, e);
            }
        }
        void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }
        #endregion

    }
}

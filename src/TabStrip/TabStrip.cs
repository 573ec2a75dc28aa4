#if !STANDALONE && !UNITTEST

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;
using Basis.Windows.Forms.Utilities;
using System.Collections.Generic;
using Basis.Windows.Forms.Design;
using System.Drawing;
using Basis.Windows.Forms.Resources;

namespace Basis.Windows.Forms.TabStrip
{
    /// <summary>
    /// Represents a TabStrip control.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(TabControl)), Designer(typeof(TabStripDesigner))]
	public class TabStrip : Control, IDecorated
	{
		private const string BTN_NEW = "New";
		private const string BTN_CLOSE = "Close";
		private const string BTN_DROPDOWN = "DropDown";
		private const Int32 BTN_TEXTLENGTH = 25;

		private readonly BaseTabStrip _Strip;
		
		private Decorator _Decorator;
		private TabStripPageCollection _Pages;
		private TabStripPage _SelectedTab;
		private ToolStripButton _CreateNewButton;
		private ToolStripButton _CloseButton;
		private ToolStripButton _DropDownButton;
		private ContextMenuStrip _ContextMenu;
		private BorderStyle _BorderStyle;
		private Padding _ContainerPadding;
		private KeyDownMessageFilter _Filter;

		private Boolean _ShowNewPageButton, _ShowCloseButton;
		private Boolean _InCloseAll;
		private Int32 _CloseAllIndex;

		/// <summary>
		/// You should not use this event directly.
		/// </summary>
		/// <remarks>
		/// Hidden; and implemented to hide any references to this setting.
		/// </remarks>
		[New, Obsolete("You cannot change the background color of this control.", true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler BackColorChanged;

		/// <summary>
		/// You should not use this event directly.
		/// </summary>
		/// <remarks>
		/// Hidden; and implemented to hide any references to this setting.
		/// </remarks>
		[New, Obsolete("You cannot change the padding of this control.", true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new	event EventHandler	PaddingChanged;

		/// <summary>
		/// Occurs before deselecting the actual selected page.
		/// </summary>
		[Category("Action")]
		public event TabStripCancelEventHandler BeforePageDeselecting;

		/// <summary>
		/// Occurs before selecting the new selected page.
		/// </summary>
		[Category("Action")]
		public event TabStripCancelEventHandler BeforePageSelecting;

		/// <summary>
		/// Occurs before a page is removed.
		/// </summary>
		[Category("Action")]
		public event TabStripCancelEventHandler BeforePageClosing;

		/// <summary>
		/// Occurs after a page is deselected.
		/// </summary>
		[Category("Action")]
		public event TabStripEventHandler		AfterPageDeselected;

		/// <summary>
		/// Occurs after a page is selected.
		/// </summary>
		[Category("Action")]
		public event TabStripEventHandler		AfterPageSelected;

		/// <summary>
		/// Occurs after a page is removed.
		/// </summary>
		[Category("Action")]
		public event TabStripEventHandler		AfterPageClosed;

		/// <summary>
		/// Occurs after the selected index has been changed.
		/// </summary>
		[Category("Action")]
		public event EventHandler				AfterSelectedIndexChanged;

		/// <summary>
		/// Occurs when new page toggle has been clicked.
		/// </summary>
		[Category("Action")]
		public event EventHandler				AfterNewPageClicked;

		#region constructor

		/// <summary>
		/// Initializes a new instance of the TabStrip class.
		/// </summary>
		public TabStrip() : base()
		{
			SetStyle(ControlStyles.ContainerControl | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
			UpdateStyles();

			_Strip = new BaseTabStrip(this);
			_Decorator = StyleManager.Decorate(this);

			Initialize();
		}

		#endregion 

		#region initializing

		private void Initialize()
		{
			Padding = new Padding(1);
			BorderStyle = BorderStyle.FixedSingle;
			TabStop = false;

			_Pages = new TabStripPageCollection();
			_Pages.AfterCleared += Pages_AfterCleared;
			_Pages.AfterPageAdded += Pages_AfterPageAdded;
			_Pages.AfterPageRemoved += Pages_AfterPageRemoved;
			_Pages.BeforePageRemoved += Pages_BeforePageRemoved;

			//Strip;
			_Strip.GripStyle = ToolStripGripStyle.Hidden;
			_Strip.Stretch = true;
			_Strip.AllowItemReorder = false;
			_Strip.AllowDrop = true;
			_Strip.Dock = DockStyle.Top;
			_Strip.AutoSize = false;
			_Strip.Height = 26;
			_Strip.ItemAdded += Strip_ItemAdded;
			_Strip.ItemRemoved += Strip_ItemRemoved;
			_Strip.Resize += Strip_Resize;
			_Strip.TabStop = false;

			Controls.Add(_Strip);

			//only one event occurs
			_Strip.ItemClicked += Strip_ItemClicked;
			
			//DropDownButtons;
			_DropDownButton = new ToolStripButton(Strings.TAB_AvailableTabs);
			_DropDownButton.Name = BTN_DROPDOWN;
			_DropDownButton.Font = new Font("Marlett", 7f);
			_DropDownButton.Alignment = ToolStripItemAlignment.Right;
			_DropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			_DropDownButton.Image = _Decorator.GetDropDownGlyph(DropDownGlyps.Normal);
			_DropDownButton.Enabled = false;
			_DropDownButton.Overflow = ToolStripItemOverflow.Never;
			
			_Strip.Items.Add(_DropDownButton);

			_CloseButton = new ToolStripButton(Strings.TAB_CloseCurrent);
			_CloseButton.Name = BTN_CLOSE;
			_CloseButton.Font = new Font("Marlett", 7f);
			_CloseButton.Alignment = ToolStripItemAlignment.Right;
			_CloseButton.DisplayStyle = ToolStripItemDisplayStyle.Image;			
			_CloseButton.Enabled = false;
			_CloseButton.Image = _Decorator.GetCloseGlyph();
			_CloseButton.Overflow = ToolStripItemOverflow.Never;
			
			_Strip.Items.Add(_CloseButton);

			//New Button;
			_CreateNewButton = new ToolStripButton(Strings.TAB_CreateNew);
			_CreateNewButton.Text = "";
			_CreateNewButton.Name = BTN_NEW;
			_CreateNewButton.Image = Resources.Images.Window_New.ToBitmap();
			_CreateNewButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			_CreateNewButton.Overflow = ToolStripItemOverflow.Never;
			
			_Strip.Items.Add(_CreateNewButton);

			//ButtonVisibility;
			_ShowNewPageButton = _ShowCloseButton = true;
			ShowNewPageButton = ShowCloseButton = false;
		}

		#endregion

		#region functions

		private static T Cast<T>(object value)
		{
			return (T)value;
		}

		internal void ClosePage(TabStripPage page)
		{
			if (OnBeforePageClosing(page))
			{
				var index = _Pages.IndexOf(page);
				if (_Pages.Contains(page))
					_Pages.Remove(page);

				//raise after page closed
				OnAfterPageClosed(page, index);

				//we need to scroll to the selected tab (after tabpage remove)
				if (SelectedTab != null)
					BringIntoView(SelectedTab.Item);
			}
		}

		private void SetSelectedTab(TabStripPage page)
		{
			//old and new are the same, do nothing
			if (_SelectedTab == page)
				return;

			TabStripPage oldValue = _SelectedTab;
			TabStripPage newValue = page;

			//first, raise events - for page deselect
			var isPageDeselectable = oldValue == null || OnBeforePageDeselecting(oldValue);

			//for page select
			var isPageSelectable = newValue == null || OnBeforePageSelecting(newValue);
			if (!isPageDeselectable || !isPageSelectable)
				return;

			//check void sender;
			var hasOldSender = (oldValue != null && isPageDeselectable);
			var hasNewSender = (newValue != null && isPageSelectable);

			//set the selected tabpage;
			SetVisiblePage(oldValue, newValue);

			//page deselect event
			if (hasOldSender) 
				OnAfterPageDeselected(oldValue);

			if (hasNewSender)
			{
				OnAfterPageSelected(newValue);
				OnAfterSelectedIndexChanged(EventArgs.Empty);
			}

			//change close button state
			SetCloseState();
		}

		private void SetVisiblePage(TabStripPage current, TabStripPage next)
		{
			//set the value
			_SelectedTab = next;

			//show the actual button for selectedIndex;
			if (next.Item is ToolStripButton)
			{
				ToolStripButton button = (ToolStripButton)next.Item;

				_Strip.SelectedButton = button;
				button.Checked = true;

				//make the button visible;
				BringIntoView(button);
			}

			//bring the new page into view
			if (Controls.Contains(next))
			{
				next.Visible = true;
				next.BringToFront();
			}

			//hide the last page
			if (current != null)
			{
				//hide the page;
				Cast<ToolStripButton>(current.Item).Checked = false;
				current.Visible = false;
			}
		}

		private void BringIntoView(ToolStripItem button)
		{
			var allManual = false;

			//larger button not visible yet; so the strip has no width yet; so we need to skip this!
			if (_Strip.Width <= 0)
				return;

			//we should set the pos to default value;
			//this could lead to an invalid result of pos;
			_Strip.OverJumpedEntries = -1;

			//upto max, if not shown yet;
			while (!button.Available && _Strip.OverJumpedEntries <= _Strip.Items.Count)
			{
				//set again
				_Strip.OverJumpedEntries += 1;
				_Strip.PerformLayout();

				allManual = true;
			}
 
            //update display; if not changed manuall
            if (!allManual)
                _Strip.RefreshDisplayedItems();
		}

		private void ShowContextMenu(Point mousePosition)
		{
			if (_ContextMenu != null)
			{
				foreach(ToolStripMenuItem item in _ContextMenu.Items)
					item.Click -= ContextMenuItem_Click;

				_ContextMenu.Dispose();
				_ContextMenu = null;
			}

			_ContextMenu = new ContextMenuStrip();

			foreach(TabStripPage page in _Pages)
			{
				var text = page.Text;
				var toolTip = page.ToolTipText;

				if (!String.IsNullOrEmpty(toolTip))
				{
					text = toolTip;

					if (text.Length > BTN_TEXTLENGTH)
						text = text.Substring(0, BTN_TEXTLENGTH) + "...";			
				}
				//Item
				ToolStripMenuItem menuItem = new ToolStripMenuItem(text);
				menuItem.Name = page.Key;
				menuItem.Image = page.Icon == null ? null : page.Icon.ToBitmap();
				menuItem.Click += ContextMenuItem_Click;

				_ContextMenu.Items.Add(menuItem);
			}

			//display
			_ContextMenu.Show(mousePosition);
		}

		private void SetDropDownState()
		{
			if (_DropDownButton == null)
				return;

			if (_Pages.Count == 0)
			{
				_DropDownButton.Enabled = false;
				_DropDownButton.Image = _Decorator.GetDropDownGlyph(DropDownGlyps.Normal);
			}
			else
			{
				_DropDownButton.Enabled = true;

				Int32 dispCount = _Strip.DisplayedItemList.Count;

				if (_Pages.Count > dispCount)
					_DropDownButton.Image = _Decorator.GetDropDownGlyph(DropDownGlyps.NormalWithUnvisible);
				else
					_DropDownButton.Image = _Decorator.GetDropDownGlyph(DropDownGlyps.Normal);
			}
		}

		private void SetCloseState()
		{
			_CloseButton.Enabled = _Pages.Count > 0 && SelectedTab != null && SelectedTab.Closable;
		}

		#endregion

		#region properties

		internal BaseTabStrip Strip
		{
			get { return _Strip; }
		}

		internal ToolStripButton NewButton
		{
			get { return _CreateNewButton; }
		}

		internal ToolStripButton DropDownButton
		{
			get { return _DropDownButton; }
		}

		internal ToolStripButton CloseButton
		{
			get { return _CloseButton; }
		}

		internal Rectangle ContainerArea
		{
			get
			{
				Int32 x = Padding.Left;
				Int32 y = _Strip.Top + _Strip.Height;
				Int32 w = Width - (Padding.Left + Padding.Right);
				Int32 h = (Height - (_Strip.Top + _Strip.Height + Padding.Bottom));

				return new Rectangle(x, y, w, h);
			}
		}

		internal Padding ContainerPadding
		{
			get { return _ContainerPadding; }
			set
			{
				_ContainerPadding = value;
				Invalidate();
			}
		}

		internal void BeginCloseAll()
		{
			_InCloseAll = true;
		}

		internal void EndCloseAll(TabStripPage page)
		{
			_InCloseAll = false;
			this.SelectedTab = page;
		}

		/// <summary>
		/// Gets the tabstrip pages; those are available in tab.
		/// </summary>
		[Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(Design.TabStripPageCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public TabStripPageCollection TabPages
		{
			get { return _Pages; }
		}

		/// <summary>
		/// Gets or sets the selected tab; this overrides the selected index of this control.
		/// </summary>
		[Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public TabStripPage SelectedTab
		{
			get { return _SelectedTab; }
			set 
			{
				if (value != null)
					SetSelectedTab(value);
			}
		}

		/// <summary>
		/// Gets or sets the selected index of the pages.
		/// </summary>
		[Category("Appearance")]
		public Int32 SelectedIndex
		{
			get
			{
				if (_SelectedTab != null)
					return _Pages.IndexOf(_SelectedTab);

				return -1;
			}
			set 
			{
				if (value < _Pages.Count && value >= 0)
					this.SelectedTab = _Pages[value];
			}
		}

		/// <summary>
		/// Gets or sets the visibility for new page button.
		/// </summary>
		[Category("Behavior"), DefaultValue(typeof(Boolean), "False"), Description("Gets or sets the visibility for new page button; ")]
		public Boolean ShowNewPageButton 
		{
			get { return _ShowNewPageButton; }
			set
			{
				if (_ShowNewPageButton != value)
				{
					_ShowNewPageButton = value;

					if (!value)
						_Strip.Items.Remove(_CreateNewButton);
					else
						_Strip.Items.Add(_CreateNewButton);
				}
			}
		}

		/// <summary>
		/// Gets or sets the visibility for close and drop down page button.
		/// </summary>
		[Category("Behavior"), DefaultValue(typeof(Boolean), "False"), Description("Gets or sets the visibility for close and drop down page button.")]
		public Boolean ShowCloseButton 
		{
			get { return _ShowCloseButton; }
			set
			{
				if (_ShowCloseButton != value)
				{
					_ShowCloseButton = value;

					if (!value)
						_Strip.Items.Remove(_CloseButton);
					else
						_Strip.Items.Add(_CloseButton);

					//dropdownbutton should always be visible
					_Strip.Items.Remove(_DropDownButton);
					_Strip.Items.Add(_DropDownButton);
				}
			}
		}

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		[Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get { return _BorderStyle; }
			set
			{ 
				_BorderStyle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text for "create new" button.
		/// </summary>
		[Category("Appearance")]
		public String NewPageButtonTip
		{
			get
			{ 
				return _CreateNewButton.ToolTipText;
			}
			set
			{
				_CreateNewButton.ToolTipText = value;
			}
		}

		#endregion

		#region decorator

		#region overrides

		/// <summary>
		/// Overrides onPaint.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			//default drawing is done by the decorator!
			//exception: already painted elements;
			if (_Decorator != null)
			{
				if (!_Decorator.BeforePaint(e))
				{
					base.OnPaint(e);
					_Decorator.AfterPaint(e);
				}
			}
			else
			{
				base.OnPaint(e);
			}
		}

		/// <summary>
		/// Overrides OnPaintBackground.
		/// </summary>
		/// <param name="pevent">a paint event.</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			//done by decorator!
			//default drawing is done by the decorator!
			if (_Decorator != null)
			{
				if (!_Decorator.BeforePaintBackground(pevent))
				{
					base.OnPaintBackground(pevent);
					_Decorator.AfterPaintBackground(pevent);
				}
			}
			else
			{
				base.OnPaintBackground(pevent);
			}
		}

		/// <summary>
		/// Overrides the WndProc method.
		/// </summary>
		/// <param name="m">a message.</param>
		protected override void WndProc(ref Message m)
		{
			//default drawing is done by the decorator!
			if (_Decorator != null)
			{
				if (!_Decorator.BeforeWndProc(ref m))
				{
					base.WndProc(ref m);
					_Decorator.AfterWndProc(ref m);
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Overrides the OnResize event.
		/// </summary>
		/// <param name="e">a event argument.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			//resize tab
			if (_Strip != null)
			{
				_Strip.Dock = DockStyle.None;
				_Strip.Location = new Point(Padding.Left, Padding.Top);
				_Strip.Width = Width - (Padding.Left + Padding.Right);

				//make selected visible;
				if (_SelectedTab != null && _SelectedTab.Item != null)
					BringIntoView(_SelectedTab.Item);
			}
		}

		/// <summary>
		/// Overrides the OnHandleCreated event.
		/// </summary>
		/// <param name="e">Event argument.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			//key filter
			_Filter = MessageFilterManager.Instance.GetMessageFilter(typeof(KeyDownMessageFilter)) as KeyDownMessageFilter;

			//add reusable keyfilter
			if (_Filter == null)
				MessageFilterManager.Instance.AddMessageFilter(_Filter = new KeyDownMessageFilter(this), true);
			else
				_Filter.AddRecipient(this);

			OnResize(EventArgs.Empty);
		}

		/// <summary>
		/// Overrides the OnHandleDestroyed event.
		/// </summary>
		/// <param name="e">a event argument.</param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			//remove filter
			if (_Filter != null)
			{
				if (_Filter.Count > 1)
				{
					_Filter.RemoveRecipient(this);
					_Filter = null;

				}
				else 
				{
					MessageFilterManager.Instance.RemoveMessageFilter(_Filter);
					_Filter = null;
				}
			}

			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Overrides the OnVisibleChanged method.
		/// </summary>
		/// <param name="e">a event argument.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			SetDropDownState();
		}

		/// <summary>
		/// Gets the display rectangle.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				//content area: normal padding is "inside" the strip; additional container padding only allowed for content area;
				Int32 x = Padding.Left + _ContainerPadding.Left;
				Int32 y = _Strip.Top + _Strip.Height + _ContainerPadding.Top;
				Int32 w = Width - (Padding.Left + Padding.Right) - (_ContainerPadding.Left + _ContainerPadding.Right);
				Int32 h = (Height - (_Strip.Top + _Strip.Height + Padding.Bottom) - (_ContainerPadding.Top + _ContainerPadding.Bottom));

				return new Rectangle(x, y, w, h);
			}
		}

		#endregion


		#region intern method for message handling;

		private void OnInternalKeyDown(KeyEventArgs e)
		{
			if (this.ContainsFocus && e.KeyCode == Keys.Tab && (ModifierKeys&Keys.Control) == Keys.Control)
			{
				if ((ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					SelectedIndex = SelectedIndex > 0 ? SelectedIndex - 1 : _Pages.Count - 1;
				}
				else
				{
					SelectedIndex = SelectedIndex < _Pages.Count - 1 ? SelectedIndex + 1 : 0;
				}
				e.Handled = true;
			}

		}

		#endregion

		#region implement iDecorated;

		Decorator IDecorated.Decorator
		{
			get { return _Decorator; }
			set 
			{ 
				_Decorator = value;

				//new default icon
				_CloseButton.Image = _Decorator.GetCloseGlyph();

				//new dropdown;
				SetDropDownState();
			}
		}

		#endregion

		#endregion

		#region event handling;

        #region internal events

        private void Strip_ItemClicked(Object sender, ToolStripItemClickedEventArgs e)
        {
            var item = e.ClickedItem;

            if (item.Name == BTN_NEW)
                OnAfterNewPageClicked();
            else if (item.Name == BTN_CLOSE)
                ClosePage(SelectedTab);
            else if (item.Name == BTN_DROPDOWN)
                ShowContextMenu(Control.MousePosition);
            else
            {
                if (item.Tag != null)
                {
                    TabStripPage pageClicked = item.Tag as TabStripPage;
                    this.SelectedTab = pageClicked;
                }
            }
        }

        private static void Strip_ItemMouseDown(Object sender, MouseEventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;

            if (item != null && e.Button == MouseButtons.Right && item.Tag != null)
            {
                TabStripPage page = item.Tag as TabStripPage;

                if (page != null && page.ContextMenuStrip != null)
                {
                    page.ShowContextMenu(Control.MousePosition);
                }
            }
        }

        private void Strip_Resize(Object sender, EventArgs e)
        {
            SetDropDownState();
        }

        private void Strip_ItemRemoved(Object sender, ToolStripItemEventArgs e)
        {
            SetDropDownState();
        }

        private void Strip_ItemAdded(Object sender, ToolStripItemEventArgs e)
        {
            SetDropDownState();
        }

        private void ContextMenuItem_Click(Object sender, EventArgs e)
        {
            ToolStripDropDownItem item = sender as ToolStripDropDownItem;

            if (item != null)
            {
                TabStripPage page = _Pages[item.Name];
                if (page != null)
                    SelectedTab = page;
            }

            _ContextMenu.Dispose();
            _ContextMenu = null;
        }

        #endregion

        #region page collection methods

        private void Pages_AfterCleared(Object sender, EventArgs e)
        {
            _SelectedTab = null;
            _Strip.Items.Clear();

            if (ShowNewPageButton)
                _Strip.Items.Add(_CreateNewButton);

            if (ShowCloseButton)
                _Strip.Items.Add(_CloseButton);

            _Strip.Items.Add(_DropDownButton);
        }

        private void Pages_BeforePageRemoved(Object sender, TabStripPageEventArgs e)
        {
            //close the actual (selected) page;
            if (_SelectedTab != null && _SelectedTab == e.Page)
            {
                #region Get new Index

                // search new index from collection - not from toolstrip (has another index by sometimes);
                int index = _Pages.IndexOf(e.Page);

                //mark as first one;
                if (index >= _Pages.Count - 1)
                    index--;
                else
                    index++;

                #endregion

                if (_SelectedTab != null)
                {
                    //hide the page;
                    Cast<ToolStripButton>(_SelectedTab.Item).Checked = false;
                    _SelectedTab.Visible = false;
                    
                    this._SelectedTab = null;
                }

                //close all was called - abort the index change
                if (!_InCloseAll)
                    SelectedIndex = index;
            }
        }

        private void Pages_AfterPageRemoved(Object sender, TabStripPageEventArgs e)
        {
            //remove binding;
            e.Page.Item.MouseDown -= Strip_ItemMouseDown;
            e.Page.PropertyChanged -= Page_PropertyChanged;

            //remove from strip;
            _Strip.Items.Remove(e.Page.Item);

            Controls.Remove(e.Page);

            SetCloseState();
        }

        private void Pages_AfterPageAdded(Object sender, TabStripPageEventArgs e)
        {
            //base strip;
            ToolStripButton tabButton = new ToolStripButton(e.Page.Text);
            
            tabButton.Name = e.Page.Key;
            tabButton.Tag = e.Page;

            if (e.Page.Icon != null)
                tabButton.Image = e.Page.Icon.ToBitmap();

            //injection
            tabButton.MouseDown += Strip_ItemMouseDown;

            //change binding;
            e.Page.PropertyChanged += Page_PropertyChanged;
            
            //auto set visible index;
            if (e.Page.VisibleIndex < 0)
            {
                //intern to array list;
                Int32 index = 0;

                foreach (TabStripPage page in _Pages)
                {
                    if (page.VisibleIndex > index)
                        index = page.VisibleIndex;
                }

                //add;
                e.Page.VisibleIndex = (index + 1);
            }

            //refresh strip sorting;
            _Pages.Sort();

            //calc index in strip;
            Int32 indexInStrip = _Pages.IndexOf(e.Page);

            //we need to insert this item;
            _Strip.Items.Insert(indexInStrip > _Strip.Items.Count ? _Strip.Items.Count : indexInStrip, tabButton);
            
            //add as always at the end of the list;
            if (ShowNewPageButton)
            {
                _Strip.Items.Remove(_CreateNewButton);
                _Strip.Items.Add(_CreateNewButton);
            }

            //finally link hard
            e.Page.Item = tabButton;
            e.Page.Visible = false;
            e.Page.TabStrip = this;

            Controls.Add(e.Page);

			//for only one page;
			if (_Pages.Count == 1)
				SelectedTab = e.Page;

            SetDropDownState();
            SetCloseState();
        }

        #endregion

        #region page binding method

        private void Page_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            TabStripPage page = sender as TabStripPage;

            if (page != null)
            {
                switch (e.PropertyName)
                {
                    case "Text":
                        {
                            if (page.Item != null)
                                page.Item.Text = page.Text;
                        }
                        break;

                    case "ToolTipText":
                        {
                            if (page.Item != null)
                                page.Item.ToolTipText = page.ToolTipText;

                            break;
                        }

                    case "Icon":
                        {
                            if (page.Item != null)
                                page.Item.Image = page.Icon == null ? null : page.Icon.ToBitmap();

                            break;
                        }

                    case "CanClose":
                        {
                            SetCloseState();
                            break;
                        }

                    case "VisibleIndex":
                        {
                            //item contained and not out of range?
                            if (_Strip.Items.Contains(page.Item) && _Strip.Items.Count > page.VisibleIndex)
                            {
                                _Strip.Items.Remove(page.Item);
                                _Strip.Items.Insert(page.VisibleIndex, page.Item);

                                //new button on end? Update
                                if (ShowNewPageButton)
                                {
                                    _Strip.Items.Remove(_CreateNewButton);
                                    _Strip.Items.Add(_CreateNewButton);
                                }

                                //update visible index;
                                foreach (TabStripPage innerPage in _Pages)
                                {
                                    innerPage.BeginUpdate();

                                    innerPage.VisibleIndex = _Strip.Items.IndexOf(innerPage.Item);

                                    innerPage.EndUpdate();

                                }

                                //refresh list;
                                _Pages.Sort();
                            }
                        }
                        break;
                } // switch
            }
        }

        #endregion

        #region events

		/// <summary>
		/// Raises the before page deselecting event.
		/// </summary>
		/// <param name="page">page to deselect.</param>
		/// <returns>returns true, if deselecting can be done; else false.</returns>
		virtual protected Boolean OnBeforePageDeselecting(TabStripPage page)
		{
			if (BeforePageDeselecting != null)
			{
				TabStripCancelEventArgs e = new TabStripCancelEventArgs(page, _Pages.IndexOf(page), false);
				
				BeforePageDeselecting(this, e);

				return !e.Cancel;
			}

			return true;
		}

		/// <summary>
		/// Raises the before page selecting event.
		/// </summary>
		/// <param name="page">page to select.</param>
		/// <returns>returns true, if selecting can be done; else false.</returns>
		virtual protected Boolean OnBeforePageSelecting(TabStripPage page)
		{
			if (BeforePageSelecting != null)
			{
				TabStripCancelEventArgs e = new TabStripCancelEventArgs(page, _Pages.IndexOf(page), false);

				BeforePageSelecting(this, e);

				return !e.Cancel;
			}

			return true;
		}

		/// <summary>
		/// Raises the before page closing event.
		/// </summary>
		/// <param name="page">page to close.</param>
		/// <returns>returns true, if closing can be done; else false.</returns>
		virtual protected Boolean OnBeforePageClosing(TabStripPage page)
		{
			if (BeforePageClosing != null)
			{
				TabStripCancelEventArgs e = new TabStripCancelEventArgs(page, _Pages.IndexOf(page), false);
				
				BeforePageClosing(this, e);

				return !e.Cancel;
			}

			return true;
		}

		/// <summary>
		/// Raises the after page deselected event.
		/// </summary>
		/// <param name="page">page which is deselected.</param>
		virtual protected void OnAfterPageDeselected(TabStripPage page)
		{
			if (AfterPageDeselected != null)
				AfterPageDeselected(this, new TabStripEventArgs(page, _Pages.IndexOf(page)));
		}

		/// <summary>
		/// Raises the after page selected event.
		/// </summary>
		/// <param name="page">page which is selected.</param>
		virtual protected void OnAfterPageSelected(TabStripPage page)
		{
			if (AfterPageSelected != null)
				AfterPageSelected(this, new TabStripEventArgs(page, _Pages.IndexOf(page)));
		}

		/// <summary>
		/// Raises the after page closed event.
		/// </summary>
		/// <param name="page">page which is closed.</param>
		/// <param name="index">index the page had.</param>
		virtual protected void OnAfterPageClosed(TabStripPage page, Int32 index)
		{
			if (AfterPageClosed != null)
				AfterPageClosed(this, new TabStripEventArgs(page, index));
		}

		/// <summary>
		/// Raises the after selected index changed event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		virtual protected void OnAfterSelectedIndexChanged(EventArgs e)
		{
			if (AfterSelectedIndexChanged != null)
				AfterSelectedIndexChanged(this, e);
		}

		/// <summary>
		/// Raises the after newPage button clicked event.
		/// </summary>
		virtual protected void OnAfterNewPageClicked()
		{
			if (AfterNewPageClicked != null)
				AfterNewPageClicked(this, EventArgs.Empty);
		}

		#endregion

        #endregion

        #region implement "call up" elements

        /// <summary>
		/// You should not use this property.
		/// </summary>
		/// <remarks>
		/// Hidden; and implemented to hide any references to this setting.
		/// </remarks>
		[New, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ControlCollection Controls
		{
			get { return base.Controls; }
		}

        /// <summary>
        /// You should not use this property.
        /// </summary>
        /// <remarks>
        /// Hidden; and implemented to hide any references to this setting.
        /// </remarks>
        [New, Obsolete("You cannot change the background color of this control.", false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
		/// Call me only from Design time!
		/// </summary>
		/// <remarks>
		/// Hidden; and implemented to hide any references to this setting.
		/// </remarks>
		[New, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; OnResize(EventArgs.Empty); }
        }

		#endregion

		#region IDecorated Member

		void IDecorated.Invalidate()
		{
			Invalidate();
		}

		#endregion

		#region class KeyDownMessageFilter

		private class KeyDownMessageFilter : IMessageFilter
		{
			private readonly List<TabStrip> _Strips;

			public KeyDownMessageFilter(TabStrip strip)
			{
				_Strips = new List<TabStrip>();
				_Strips.Add(strip);
			}
				
			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == (Int32)Win32.Win32.WM.KEYDOWN)
				{
					Keys keyData = ((Keys)(int)m.WParam & Keys.KeyCode);

					foreach (TabStrip strip in _Strips)
					{
						KeyEventArgs e = new KeyEventArgs(keyData);
						strip.OnInternalKeyDown(e);
						
						if (e.Handled)
							return true;

					}
				}
				return false;
			}

			public void AddRecipient(TabStrip strip)
			{
				_Strips.Insert(0, strip);
			}

			public int Count
			{
				get { return _Strips.Count; }
			}

			public void RemoveRecipient(TabStrip strip)
			{
				_Strips.Remove(strip);
			}
		}

		#endregion
	}
}

#endif

namespace Basis.Windows.Forms {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Basis.Windows.Forms;
    using Basis.Windows.Forms.Design;
    using Basis.Windows.Forms.DropDown;
    using Basis.Windows.Forms.Navigator;
    using Basis.Windows.Forms.Renderer;
    using Basis.Windows.Forms.Utilities;
    /// <summary>
    /// The outlook navigator class for tree-based navigation out of documents.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TabControl))]
    [Designer(typeof(OutlookNavigatorDesigner))]
    [CLSCompliant(true)]
    public class OutlookNavigator : ContainerControl, IDecorated {
        /// <summary>
        /// Set only while SetSplitterPosition assigns the splitter, so that a layout pass started
        /// by that assignment does not assign the splitter again.
        /// </summary>
        private bool _settingSplitPosition;
        #region Events
        /// <summary>
        /// Occurs when the background color of the <see cref="OutlookNavigator"/> is changed.
        /// </summary>
        /// <value></value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackColorChanged;
        /// <summary>
        /// Occurs when the <see cref="Padding"/> of the <see cref="OutlookNavigator"/> is changed.
        /// </summary>
        /// <value></value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler PaddingChanged;
        /// <summary>
        /// Occurs before a <see cref="NavigatorGroup"/> is deselected.
        /// </summary>
        public event NavigatorCancelEventHandler BeforeGroupDeselecting;
        /// <summary>
        /// Occurs before a <see cref="NavigatorGroup"/> is selected.
        /// </summary>
        public event NavigatorCancelEventHandler BeforeGroupSelecting;
        /// <summary>
        /// Occurs before a <see cref="NavigatorGroup"/> is closed.
        /// </summary>
        public event NavigatorCancelEventHandler BeforeGroupClosing;
        /// <summary>
        /// Occurs when a <see cref="NavigatorGroup"/> is deselected.
        /// </summary>
        public event NavigatorEventHandler AfterGroupDeselected;
        /// <summary>
        /// Occurs when a <see cref="NavigatorGroup"/> is selected.
        /// </summary>
        public event NavigatorEventHandler AfterGroupSelected;
        /// <summary>
        /// Occurs when a <see cref="NavigatorGroup"/> is closed.
        /// </summary>
        public event NavigatorEventHandler AfterGroupClosed;
        /// <summary>
        /// Occurs when the value of the <see cref="SelectedIndex"/> has changed.
        /// </summary>
        public event EventHandler AfterSelectedIndexChanged;
        /// <summary>
        /// Occurs when the value of the <see cref="OutlookNavigator.Collapsed"/> has changed.
        /// </summary>
        public event EventHandler CollapseChanged;
        /// <summary>
        /// Occurs when the value of the <see cref="DisplayedButtons"/> has changed.
        /// </summary>
        public event EventHandler DisplayedButtonsCountChanged;
        #endregion Events
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlookNavigator"/> class.
        /// </summary>
        public OutlookNavigator() {
            // Double buffering and painting everything in WM_PAINT stop the many docked children
            // from flickering while the splitter is dragged. ResizeRedraw repaints the whole
            // control on every resize, not just the newly exposed strip.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();
            _ToolStrip = new ToolStrip();
            _Caption = new NavigatorCaption();
            _Splitter = new Splitter();
            // The decorator is created before Initialize because Initialize asks it for the
            // drop-down glyph of the options button.
            _Decorator = StyleManager.Decorate(this);

            // Child creation and event wiring live in Initialize. The readonly children must
            // already exist at this point, so they are created above.
            this.Initialize();
        }
        #endregion Constructors
        #region Methods
        /// <summary>
        /// Closes the OverFlow window.
        /// </summary>
        public void CloseOverFlowWindow() {
            // The collapsed button stays checked only while the overflow window is open, so this
            // does nothing when no window is shown.
            if(_CollapsedGroupButton.Checked) {
                OnDropDownManagerCloseUp(this, EventArgs.Empty);
            }
        }

        #endregion Methods
        #region Properties
        /// <summary>
        /// Gets the groups.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(NavigatorGroupCollectionEditor), typeof(UITypeEditor))]
        public NavigatorGroupCollection Groups { get { return _Groups; } }
        /// <summary>
        /// Gets or sets the maximum displayed buttons.
        /// </summary>
        /// <value>The maximum displayed buttons.</value>
        public int MaxDisplayedButtons {
            // A smaller maximum also clamps the current count, so DisplayedButtons never exceeds
            // MaxDisplayedButtons. A value of 0 or less means "no limit", and the getter then
            // falls back to the group count.
            set {
                if(_MaxDisplayedButtons != value) {
                    _MaxDisplayedButtons = value;
                    if(MaxDisplayedButtons < _DisplayedButtons) {
                        _DisplayedButtons = MaxDisplayedButtons;
                    }
                    ReOrganizeLayout(_DisplayedButtons);
                }
            }
            get {
                // For example, with 0 stored and 5 groups this returns 5. With 3 stored it returns
                // 3 whatever the group count is.
                if(_MaxDisplayedButtons > 0) {
                    return _MaxDisplayedButtons;
                }
                return _Groups.Count;
            }
        }
        /// <summary>
        /// Gets or sets the displayed buttons.
        /// </summary>
        /// <value>The displayed buttons.</value>
        public int DisplayedButtons {
            get {
                return _DisplayedButtons;
            }
            set {
                // Values above MaxDisplayedButtons are ignored rather than clamped. Negative
                // values are not rejected here, but ReOrganizeLayout will not lay them out.
                if(_DisplayedButtons != value && value <= MaxDisplayedButtons) {
                    _DisplayedButtons = value;
                    ReOrganizeLayout(_DisplayedButtons);
                }
                // Raised on every set, including ignored or unchanged values, so listeners may
                // receive it more than once for one change.
                OnDisplayedButtonCountChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets or sets the current group.
        /// </summary>
        /// <value>The current group.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public NavigatorGroup CurrentGroup {
            get { return _CurrentGroup; }
            set {
                // Null is ignored, so assigning null never clears the selection. Selection goes
                // through SetSelectedGroup, which runs the cancelable Before events.
                if(value != null) {
                    SetSelectedGroup(value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex {
            get {
                if(_CurrentGroup != null) {
                    // IndexOf counts hidden groups too, so this index is a position in Groups and
                    // not in the visible buttons.
                    return _Groups.IndexOf(_CurrentGroup);
                }
                return -1;
            }
            set {
                // Out-of-range values, including -1, are ignored silently and leave the selection
                // as it is.
                if(value < _Groups.Count && value >= 0) {
                    CurrentGroup = _Groups[value];
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OutlookNavigator"/> is collapsed.
        /// </summary>
        /// <value><c>true</c> if collapsed; otherwise, <c>false</c>.</value>
        public bool Collapsed {
            get { return !_Caption.Expanded; }
            set {
                // Collapsed is the inverse of the caption's Expanded flag. Writing only on a real
                // change avoids raising ExpandedChanged, which resizes the control, when the value
                // is the same.
                if(_Caption.Expanded != !value) {
                    _Caption.Expanded = !value;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the caption displays a collapse button to automatically shrink the control.
        /// </summary>
        public bool ShowCollapseButton {
            get {
                return _Caption.ShowCollapseButton;
            }
            set {
                _Caption.ShowCollapseButton = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [disable overflow window].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [disable overflow window]; otherwise, <c>false</c>.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool DisableOverflowWindow {
            get { return _DisableOverflowWindow; }
            set {
                // Only read when the collapsed button is clicked. An overflow window that is
                // already open is not closed by setting this.
                _DisableOverflowWindow = value;
            }
        }
        /// <summary>
        /// Gets or sets the automatic scaling factor for the navigator. This is required for Infragistics 2007 compatibility.
        /// </summary>
        /// <value> A <see cref="SizeF"/> object that represents the ratio for scaling the navigator.</value>
        public SizeF AutoScalingFactor {
            // Holds the first scale factor the framework passes to ScaleControl, or (1,1) if
            // scaling never happened. ButtonHeight multiplies by its Height.
            get { return _AutoScaleFactor; }
        }

        /// <summary>
        /// Gets the toolstrip for internal usage.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        internal ToolStrip FooterStrip {
            get { return _ToolStrip; }
        }
        /// <summary>
        /// Gets the client area for the Navigator Groups.
        /// </summary>
        /// <value>The client area.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        internal Rectangle ClientArea {
            // The area between the bottom of the caption and the top of the splitter, inset by one
            // pixel on each side for the border padding. For example, a caption at Top 1 with
            // Height 26 and a splitter at Top 200 on a 250-wide control give (1, 27, 248, 173).
            get { return new Rectangle(1, _Caption.Top + _Caption.Height, this.Width - 2, _Splitter.Top - (_Caption.Top + _Caption.Height)); }
        }
        /// <summary>
        /// Gets the buttons.
        /// </summary>
        /// <value>The buttons.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        internal Dictionary<NavigatorGroup, NavigatorButton> Buttons { get { return _Buttons; } }
        /// <summary>
        /// Gets the button container.
        /// </summary>
        /// <value>The button container.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        internal Panel ButtonContainer { get { return _ButtonContainer; } }
        #endregion Properties
        #region Initialization
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize() {
            // A one-pixel padding leaves room for the border that the decorator paints. ClientArea
            // assumes the same one-pixel inset.
            this.Padding = new Padding(1);
            this.BackColor = Color.White;
            #region Caption
            // Docked children are laid out in reverse z-order, so the order of these Add calls
            // decides the vertical stacking: caption on top, then the splitter, the button panel
            // and the toolbar at the bottom.
            this.Controls.Add(_Caption);
            _Caption.Dock = DockStyle.Top;
            _Caption.Text = Resources.Strings.OUTLOOK_Caption;
            _Caption.Height = 26;
            _Caption.AutoSize = false;
            _Caption.ExpandedChanged += Caption_ExpandedChanged;
            #endregion Caption
            #region Splitter
            this.Controls.Add(_Splitter);
            // Zero minimums let the splitter be dragged until no large buttons are shown.
            // SplitterMoving clamps the upper end instead.
            _Splitter.MinExtra = 0;
            _Splitter.MinSize = 0;
            _Splitter.Dock = DockStyle.Bottom;
            _Splitter.Height = 7;
            _Splitter.BorderSides = Border3DSide.Top;
            _Splitter.SplitterMoving += Splitter_SplitterMoving;
            _Splitter.SplitterMoved += Splitter_SplitterMoved;
            #endregion Splitter
            #region Groups
            _Groups = new NavigatorGroupCollection();
            _Groups.AfterGroupAdded += Groups_AfterGroupAdded;
            _Groups.AfterGroupRemoved += Groups_AfterGroupRemoved;
            _Groups.AfterCleared += Groups_AfterCleared;
            _Groups.BeforeGroupRemoved += Groups_BeforeGroupRemoved;
            #region Groups where Collapsed
            // The collapsed button overlays the client area and only becomes visible when the pane
            // collapses. See Caption_ExpandedChanged.
            this.Controls.Add(_CollapsedGroupButton = new NavigatorGroupButton());
            _CollapsedGroupButton.Visible = false;
            _CollapsedGroupButton.Click += CollapsedGroupButton_Click;
            #endregion Groups where collapsed
            #endregion Groups
            #region ButtonContainer
            this.Controls.Add(_ButtonContainer = new Panel());
            _ButtonContainer.BackColor = Color.Transparent;
            _ButtonContainer.Dock = DockStyle.Bottom;
            // The panel starts empty. The splitter's SplitPosition sets its height as
            // DisplayedButtons * ButtonHeight.
            _ButtonContainer.Height = 0;
            _OverflowButtons = new Dictionary<NavigatorGroup, ToolStripButton>();
            _Buttons = new Dictionary<NavigatorGroup, NavigatorButton>();
            #endregion
            #region Bottom-Toolbar
            this.Controls.Add(_ToolStrip);
            _ToolStrip.Dock = DockStyle.Bottom;
            // ButtonHeight already includes the auto-scale factor, so the toolbar matches the
            // height of one large button.
            _ToolStrip.Height = ButtonHeight;
            _ToolStrip.AutoSize = false;
            _ToolStrip.ShowItemToolTips = true;
            _ToolStrip.ItemClicked += ToolStrip_ItemClicked;
            _ToolStrip.Resize += ToolStrip_Resize;

            _DropDownButton = new ToolStripButton(Resources.Strings.ONAV_Options);
            // ToolStrip_ItemClicked tells the options button apart from the overflow group buttons
            // by this name.
            _DropDownButton.Name = BTN_DROPDOWN;
            _DropDownButton.Font = new Font("Marlett", 7f);
            _DropDownButton.Alignment = ToolStripItemAlignment.Right;
            _DropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _DropDownButton.Image = _Decorator.GetDropDownGlyph(DropDownGlyps.Normal);
            // Overflow Never keeps the options button on the strip even when it is narrow, so the
            // menu can always be reached.
            _DropDownButton.Overflow = ToolStripItemOverflow.Never;
            
            
            _ToolStrip.Items.Add(_DropDownButton);
            #endregion
        }
        /// <summary>
        /// Gets the height of the button constant.
        /// </summary>
        /// <value>The height of the button constant.</value>
        private int ButtonHeight {
            // For example, the default of 30 with a scale height of 1.25 gives 38 (37.5 rounded to
            // even by Convert.ToInt32).
            get {
                // Infragistics autoscale factor change according to their growing DPI settings, is adapted here to allow Infragistics 2007 compatibility
                return Convert.ToInt32(_ButtonHeight * AutoScalingFactor.Height);
            }
        }
        #endregion Initialization
        #region Layout Engine
        /// <summary>
        /// Reorganizes the layout.
        /// </summary>
        /// <param name="buttonCount">The button count.</param>
        private void ReOrganizeLayout(int buttonCount) {
            // Skips layout while the control is hidden. OnVisibleChanged calls this again once it
            // is shown. Counts above DisplayedButtons or outside 0..Groups.Count are ignored.
            if(this.Visible && this.CheckIndex(buttonCount) && buttonCount <= this.DisplayedButtons) {
                // Button visibility is set first, then the splitter is moved to fit the count, and
                // last the group is sized to the ClientArea that results.
                ReLayoutButtons();
                SetSplitterPosition();
                ResizeControlPanel();
            }
        }
        /// <summary>
        /// Re-layouts the buttons.
        /// </summary>
        private void ReLayoutButtons() {
            // offSet counts the hidden groups seen so far, so that i - offSet is the position of
            // this group among the visible ones only.
            int offSet = 0;
            for(int i = 0; i < _Groups.Count; i++) {
                NavigatorGroup group = _Groups[i];
                ToolStripButton toolstripBtn = _OverflowButtons[group];
                NavigatorButton navigatorBtn = _Buttons[group];
                navigatorBtn.Height = this.ButtonHeight;
                // For example, with groups A, B(hidden), C, D and 2 displayed: A and C get large
                // buttons, D goes to the overflow toolbar, and B appears in neither.
                navigatorBtn.Visible = i - offSet < DisplayedButtons && !group.Hidden;
                // Each visible group lives in exactly one place, the large stack or the toolbar,
                // never both.
                toolstripBtn.Visible = !navigatorBtn.Visible && !group.Hidden;
                if(group.Hidden) {
                    offSet++;
                }
            }
        }
        /// <summary>
        /// Resizes the control panel.
        /// </summary>
        private void ResizeControlPanel() {
            if(_CurrentGroup != null) {
                // The collapsed button is sized even when no group is selected, so that it covers
                // the same area once it is shown.
                _CurrentGroup.Bounds = ClientArea;
            }
            _CollapsedGroupButton.Bounds = ClientArea;
        }
        /// <summary>
        /// Sets the splitter position.
        /// </summary>
        private void SetSplitterPosition() {
            // Does nothing while the control has no height, so that position 0 is not forced
            // during creation. The flag stops recursion when setting SplitPosition raises a layout
            // again.
            if(Height > 0 && !( _settingSplitPosition )) {
                // The bottom-docked splitter's position is the height of the button panel. For
                // example, 3 buttons at 30 pixels put it at 90.
                int pos = DisplayedButtons * ButtonHeight;
                // A position that would reach the full control height is refused, so the caption
                // always keeps some room.
                if(_Splitter.SplitPosition != pos && pos < this.Height) {
                    _settingSplitPosition = true;
                    _Splitter.SplitPosition = pos;
                    _settingSplitPosition = false;
                }
            }
        }
        /// <summary>
        /// Checks the index.
        /// </summary>
        /// <param name="index">The index to check.</param>
        /// <returns></returns>
        private bool CheckIndex(int index) {
            // The upper bound is inclusive: an index equal to Groups.Count is accepted, because
            // here it is a button count and not a list index.
            return index >= 0 && !( index > _Groups.Count );
        }
        /// <summary>
        /// Gets the visible button count.
        /// </summary>
        /// <returns></returns>
        private int GetVisibleButtonCount(VisibleType visibleType) {
            // Counts groups by their Hidden flag. A group counts as visible even if its control is
            // hidden because it is not selected.
            int retVal = 0;
            foreach(NavigatorGroup group in _Groups) {
                switch(visibleType) {
                    case VisibleType.Unvisible:
                        if(group.Hidden) {
                            retVal++;
                        }
                        break;
                    case VisibleType.Visible:
                        if(!group.Hidden) {
                            retVal++;
                        }
                        break;
                    case VisibleType.All:
                        retVal++;
                        break;
                    default:
                        break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Gets the displayable button count.
        /// </summary>
        /// <returns>Count of displayable buttons</returns>
        private int GetDisplayableCount() {
            // Turns the mouse's distance from the bottom edge into whole button rows. For example,
            // a 400-high control with the mouse at Y 310 and 30-pixel buttons gives 90 / 30 = 3.
            // It is meant to be called while the splitter is dragged.
            int retVal = ( Height - PointToClient(MousePosition).Y ) / this.ButtonHeight;
            // The mouse above the control's bottom edge gives a negative value, which is treated
            // as 0 buttons.
            retVal = retVal <= 0 ? 0 : retVal;
            // The result is then capped by the number of non-hidden groups and by
            // MaxDisplayedButtons, so a drag can never show more buttons than exist.
            retVal = retVal > _Groups.Count ? GetVisibleButtonCount(VisibleType.Visible) : retVal;
            if(retVal > GetVisibleButtonCount(VisibleType.Visible)) {
                retVal = GetVisibleButtonCount(VisibleType.Visible);
            }
            retVal = retVal > this.MaxDisplayedButtons ? this.MaxDisplayedButtons : retVal;
            return retVal;
        }
        #endregion Layout Engine
        #region Navigation Engine
        /// <summary>
        /// Sets the selected group.
        /// </summary>
        /// <param name="page">The page.</param>
        private void SetSelectedGroup(NavigatorGroup page) {
            NavigatorGroup oldGroup = _CurrentGroup;
            NavigatorGroup newGroup = page;
            bool doSelect = false;
            // Selecting the current group again does nothing and raises no events.
            if(oldGroup == null || newGroup != oldGroup) {
                if(oldGroup != null) {
                    // Deselecting is checked before selecting. If the new group's Before event
                    // then cancels, AfterGroupDeselected has already been raised and the old group
                    // stays current.
                    if(OnBeforeGroupDeselecting(oldGroup)) {
                        OnAfterGroupDeselected(oldGroup);
                    }
                    else {
                        // A canceled deselect leaves every check mark and visibility unchanged.
                        return;
                    }
                }
                if(newGroup != null && OnBeforeGroupSelecting(newGroup)) {
                    doSelect = true;
                }
            }
            if(doSelect) {
                if(_CurrentGroup != null) {
                    // The old group is hidden and its large and overflow buttons are unchecked
                    // before the field moves on. The ContainsKey checks allow groups whose buttons
                    // were not created yet.
                    _CurrentGroup.Visible = false;
                    if(_Buttons.ContainsKey(_CurrentGroup)) {
                        _Buttons[_CurrentGroup].Checked = false;
                    }
                    if(_OverflowButtons.ContainsKey(_CurrentGroup)) {
                        _OverflowButtons[_CurrentGroup].Checked = false;
                    }
                }
                _CurrentGroup = newGroup;
                // When collapsed, the group is not shown in place. The collapsed button carries
                // its text instead.
                _CurrentGroup.Visible = _Caption.Expanded;
                _CollapsedGroupButton.Text = _CurrentGroup.Text;
                if(_CurrentGroup != null) {
                    if(_OverflowButtons.ContainsKey(_CurrentGroup)) {
                        _OverflowButtons[_CurrentGroup].Checked = true;
                    }
                    if(_Buttons.ContainsKey(_CurrentGroup)) {
                        _Buttons[_CurrentGroup].Checked = true;
                    }
                    // The group is docked Fill but is still sized to ClientArea explicitly, so
                    // that it does not cover the splitter and buttons before the next layout.
                    _CurrentGroup.Bounds = ClientArea;
                }
                _Caption.Text = ( _CurrentGroup != null ? _CurrentGroup.Text : "Navigation" );
                // AfterGroupSelected comes before AfterSelectedIndexChanged, and both come after
                // all visual state is updated.
                OnAfterGroupSelected(newGroup);
                OnAfterSelectedIndexChanged(EventArgs.Empty);
            }
        }
        #endregion Navigation Engine
        #region Options ContextMenu
        /// <summary>
        /// Builds the options context menu.
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip BuildOptionsContextMenu() {
            // The menu is reused and rebuilt on every open, so its enabled states and the list of
            // groups match the current state.
            if(_ContextMenu == null) {
                _ContextMenu = new ContextMenuStrip();
            }
            else {
                _ContextMenu.Items.Clear();
            }
            _ContextMenu.Items.Add(new ToolStripMenuItem(Resources.Strings.ONAV_AddButtons, Resources.Images.ArrowUp.ToBitmap(), new EventHandler(ContextMenuItem_Click), BTN_ADDBUTTONS));
            _ContextMenu.Items.Add(new ToolStripMenuItem(Resources.Strings.ONAV_RemoveButtons, Resources.Images.ArrowDown.ToBitmap(), new EventHandler(ContextMenuItem_Click), BTN_REMOVEBUTTONS));
            _ContextMenu.Items.Add(new ToolStripMenuItem(Resources.Strings.ONAV_NavOptions, null, new EventHandler(ContextMenuItem_Click), BTN_NAVOPTIONS));
            _ContextMenu.Items.Add(new ToolStripMenuItem(Resources.Strings.ONAV_AddOrRemoveButtons, null, null, BTN_ADDORREMOVE));
            // "Add" is enabled only while some non-hidden group is still in the overflow toolbar.
            // "Remove" is enabled only while at least one large button is shown.
            _ContextMenu.Items[0].Enabled = DisplayedButtons < GetVisibleButtonCount(VisibleType.Visible);
            _ContextMenu.Items[1].Enabled = DisplayedButtons > 0;


            // The item at index 3 is the add-or-remove submenu. This index depends on the order of
            // the four Add calls above.
            ToolStripMenuItem menuItem = _ContextMenu.Items[3] as ToolStripMenuItem;
            if(menuItem != null) {
                foreach(NavigatorGroup item in _Groups) {
                    ToolStripMenuItem subItem = new ToolStripMenuItem(item.Text);
                    // The group key becomes the item name. ContextMenuItem_Click looks the group
                    // up by that name in its default branch, so the keys must not clash with the
                    // BTN_ constants.
                    subItem.Name = item.Key;
                    subItem.Text = item.Text;
                    subItem.Click += ContextMenuItem_Click;
                    // A checked item means the group is not hidden. WinForms flips the check
                    // before Click unless CheckOnClick is off, so the click handler reads Checked
                    // as it is at that time.
                    subItem.Checked = !item.Hidden;
                    menuItem.DropDownItems.Add(subItem);
                }
            }
            return _ContextMenu;
        }

        /// <summary>
        /// Finds the another group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns></returns>
        private NavigatorGroup FindAnotherGroup(NavigatorGroup group) {
            // Searches forward from the group itself, so a group that is still not hidden can
            // return itself. Searching backward happens only when the group is the current one.
            int index = _Groups.IndexOf(group);
            for(int i = index; i < _Groups.Count; i++) {
                if(!_Groups[i].Hidden) {
                    return _Groups[i];
                }
            }
            if(CurrentGroup == group) {
                for(int i = index - 1; i >= 0; i--) {
                    if(!_Groups[i].Hidden) {
                        return _Groups[i];
                    }
                }
            }
            // Returns null when every group is hidden. Setting CurrentGroup to null is then
            // ignored.
            return null;
        }
        #endregion Options ContextMenu
        #region Event-Processing
        #region Group-Events
        void Groups_BeforeGroupRemoved(object sender, NavigatorGroupEventArgs e) {
            if(e.Group != _CurrentGroup) return;
            // Picks the neighbor that takes over the selection: the previous group if the removed
            // one is last, otherwise the next. The index refers to the list before the removal.
            int index = _Groups.IndexOf(e.Group);
            if(index >= _Groups.Count - 1) {
                index--;
            }
            else {
                index++;
            }
            // The current group is cleared without any deselect events, so the following selection
            // cannot be canceled by BeforeGroupDeselecting.
            if(_CurrentGroup != null) {
                _CurrentGroup.Visible = false;
                _Buttons[_CurrentGroup].Checked = false;
                _OverflowButtons[_CurrentGroup].Checked = false;
                _CurrentGroup = null;
            }
            // After the removal the neighbor may move down by one. An index that is out of range,
            // such as -1 when the only group is removed, is ignored by SelectedIndex.
            SelectedIndex = index;
        }


        /// <summary>
        /// Handles the AfterCleared event of the Groups control.
        /// </summary>
        void Groups_AfterCleared(object sender, EventArgs e) {
            // The maps are removed from while _Groups is enumerated, not while the maps themselves
            // are.
            foreach(NavigatorGroup item in _Groups) {
                item.PropertyChanged -= Group_PropertyChanged;
                this.Controls.Remove(item);
                _ToolStrip.Items.Remove(_OverflowButtons[item]);
                _ButtonContainer.Controls.Remove(_Buttons[item]);
                _OverflowButtons.Remove(item);
                _Buttons.Remove(item);
            }
            _CurrentGroup = null;
        }
        /// <summary>
        /// Handles the AfterGroupRemoved event of the Groups control.
        /// </summary>
        void Groups_AfterGroupRemoved(object sender, NavigatorGroupEventArgs e) {
            // Handlers are unhooked first so that the removed group and its button no longer call
            // back into this control.
            _Buttons[e.Group].Click -= Button_Click;
            e.Group.PropertyChanged -= Group_PropertyChanged;
            _ButtonContainer.Controls.Remove(_Buttons[e.Group]);
            _ToolStrip.Items.Remove(_OverflowButtons[e.Group]);
            this.Controls.Remove(e.Group);
            _OverflowButtons.Remove(e.Group);
            _Buttons.Remove(e.Group);
            // Resets the count to the non-hidden groups left. MaxDisplayedButtons still limits it
            // through the DisplayedButtons setter.
            DisplayedButtons = GetVisibleButtonCount(VisibleType.Visible);
        }
        /// <summary>
        /// Handles the AfterGroupAdded event of the Groups control.
        /// </summary>
        void Groups_AfterGroupAdded(object sender, NavigatorGroupEventArgs e) {
            // Every group is added as a hidden child docked Fill. Only the current group is made
            // visible.
            this.Controls.Add(e.Group);
            e.Group.Visible = false;
            e.Group.Dock = DockStyle.Fill;
            e.Group.BringToFront();
            e.Group.PropertyChanged += Group_PropertyChanged;
            // A group added to the front would cover the collapsed button, so the button is
            // brought back on top.
            if(Collapsed) {
                _CollapsedGroupButton.BringToFront();
            }
            NavigatorButton item = new NavigatorButton();
            item.Text = e.Group.Text;
            item.Image = e.Group.Image;
            // A new Font is created from the button's own font. It is never disposed here.
            item.Font = new Font(item.Font, FontStyle.Bold);
            item.Dock = DockStyle.Bottom;
            item.Height = this.ButtonHeight;
            // Large buttons and overflow buttons start hidden. ReLayoutButtons decides which one
            // of the two is shown.
            item.Visible = false;
            item.TabStop = false;
            item.UseMnemonic = false;
            // Click handlers find the group through Tag, on both the large and the overflow
            // button.
            item.Tag = e.Group;
            item.Click += Button_Click;
            _ButtonContainer.Controls.Add(item);
            _Buttons.Add(e.Group, item);
            ToolStripButton tsButton = new ToolStripButton("");
            tsButton.Image = item.Image;
            tsButton.Visible = false;
            tsButton.Alignment = ToolStripItemAlignment.Right;
            tsButton.Overflow = ToolStripItemOverflow.Never;
            tsButton.ToolTipText = item.Text;
            tsButton.Tag = e.Group;
            // Offset by one because the options button is item 0 on the strip. VisibleIndex must
            // therefore be between 0 and Items.Count - 1 here, or Insert throws.
            _ToolStrip.Items.Insert(e.Group.VisibleIndex+1, tsButton);
            _OverflowButtons.Add(e.Group, tsButton);
            // Adding a group shows all non-hidden groups as large buttons, which resets any count
            // chosen by the user.
            DisplayedButtons = GetVisibleButtonCount(VisibleType.Visible);
            // The first group added is selected automatically through the same path as a user
            // click.
            if(_Groups.Count==1) {
                Button_Click(item, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Handles the PropertyChanged event of the Group control.
        /// </summary>
        void Group_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            NavigatorGroup group = sender as NavigatorGroup;
            if(group != null) {
                // The indexers throw KeyNotFoundException for a group this control has not
                // registered, so only groups in Groups may raise this event.
                NavigatorButton navigatorBtn = _Buttons[group];
                ToolStripButton toolstripBtn = _OverflowButtons[group];
                switch(e.PropertyName) {
                    case "Text":
                        navigatorBtn.Text = group.Text;
                        if(_CurrentGroup != null && _CurrentGroup == group) {
                            _Caption.Text = group.Text;
                        }
                        toolstripBtn.ToolTipText = navigatorBtn.Text;
                        break;
                    case "Image":
                        navigatorBtn.Image = group.Image;
                        toolstripBtn.Image = group.Image;
                        break;
                    case "Checked":
                        navigatorBtn.Checked = group.Checked;
                        toolstripBtn.Checked = group.Checked;
                        break;
                    case "Hidden":
                        // The count drops only when a group whose large button was visible becomes
                        // hidden. Showing a group again does not raise it, so the new group ends
                        // up in the toolbar.
                        if(_Buttons[group].Visible && group.Hidden) {
                            _DisplayedButtons--;
                        }
                        // While the collection is updating, for example in the options dialog,
                        // reselection is skipped and only the layout is refreshed.
                        if(!_Groups.IsUpdating) {
                            if(group.Hidden && group == _CurrentGroup) {
                                // The selection moves off the group that is being hidden. If no
                                // other group is available the selection stays, and it is blanked
                                // below.
                                this.CurrentGroup = FindAnotherGroup(group);
                                group.Visible = false;
                                navigatorBtn.Checked = false;
                                toolstripBtn.Checked = false;
                                if(this.CurrentGroup == group || this.CurrentGroup == null) {
                                    _Caption.Text = null;
                                    _CollapsedGroupButton.Text = null;
                                }
                            }
                            else if((!group.Hidden && (_CurrentGroup == null || _CurrentGroup.Hidden)) || (group == _CurrentGroup && !group.Visible)) {
                                _CurrentGroup = null;
                                CurrentGroup = group;
                            }
                        }
                        ReOrganizeLayout(_DisplayedButtons);
                        OnDisplayedButtonCountChanged(EventArgs.Empty);
                        break;
                    case "VisibleIndex":
                        if(_Groups.Contains(group)) {
                            // Reordering rebuilds the button panel from scratch, because bottom
                            // docking stacks the buttons by the order of the panel's children.
                            _ButtonContainer.Controls.Clear();
                            // BeginUpdate on both the collection and each group stops the
                            // Remove/Insert and the VisibleIndex writes below from re-entering
                            // this handler or the removal handlers.
                            _Groups.BeginUpdate();
                            _Groups.Remove(group);
                            _Groups.Insert(group.VisibleIndex, group);
                            _ToolStrip.Items.Remove(toolstripBtn);
                            // Plus one again to skip the options button at item 0 of the strip.
                            _ToolStrip.Items.Insert(group.VisibleIndex + 1, toolstripBtn);
                            foreach(NavigatorGroup item in _Groups) {
                                item.BeginUpdate();
                                // Rewrites every group's VisibleIndex to its new list position, so
                                // the indices stay contiguous from 0.
                                item.VisibleIndex = _Groups.IndexOf(item);
                                item.EndUpdate();
                                _ButtonContainer.Controls.Add(_Buttons[item]);
                            }
                            _Groups.EndUpdate();
                            ReOrganizeLayout(_DisplayedButtons);
                        }
                        break;
                }

            }
        }
        #endregion Group-Events
        #region SplitContainer-Events
        void Splitter_SplitterMoved(object sender, SplitterEventArgs e) {
            // The position is taken before snapping, so the event is raised only when snapping
            // actually moved the splitter.
            int splitPos = _Splitter.SplitPosition;
            this.SuspendLayout();
            // Snaps the splitter to a whole number of buttons (DisplayedButtons * ButtonHeight)
            // after a free drag.
            SetSplitterPosition();
            this.ResumeLayout();
            if(_Splitter.SplitPosition != splitPos) {
                OnDisplayedButtonCountChanged(EventArgs.Empty);
            }
        }
        void Splitter_SplitterMoving(object sender, SplitterEventArgs e) {
            // The highest splitter Y the drag may reach. For example, a 400-high control with 5
            // visible groups of 30 gives 250. Dragging higher would show more rows than there are
            // groups.
            int minSplitY = Height - ( ButtonHeight * GetVisibleButtonCount(VisibleType.Visible) );
            // The count is read from the mouse position before SplitY is clamped.
            int count = GetDisplayableCount();
            if(e.SplitY < minSplitY) {
                e.SplitY = minSplitY;
            }
            SetSplitterPosition();
            if(count != _DisplayedButtons) {
                // The count changes live while dragging, so buttons appear and disappear during
                // the drag and not only when it ends.
                DisplayedButtons = count;
            }
        }
        #endregion SplitContainer-Events
        #region Button-Events
        /// <summary>
        /// Handles the Click event of the Button control.
        /// </summary>
        void Button_Click(object sender, EventArgs e) {
            NavigatorButton button = sender as NavigatorButton;
            if(button != null) {
                NavigatorGroup group = button.Tag as NavigatorGroup;
                if(group != null) {
                    this.CurrentGroup = group;
                }
            }
        }
        #endregion Button-Events
        #region Footer-Events
        /// <summary>
        /// Handles the ItemClicked event of the ToolStrip control.
        /// </summary>
        void ToolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            ToolStripButton item = e.ClickedItem as ToolStripButton;
            if(item != null) {
                if(item.Name == BTN_DROPDOWN) {
                    ContextMenuStrip menu = BuildOptionsContextMenu();
                    // The menu opens at the cursor and not under the options button.
                    menu.Show(MousePosition);
                }
                else {
                    NavigatorGroup group = item.Tag as NavigatorGroup;
                    if(group != null) {
                        this.CurrentGroup = group;
                    }
                }
            }
        }

        void ToolStrip_Resize(object sender, EventArgs e) {
            if(_ToolStrip.Height != ButtonHeight) {
                _ToolStrip.Height = ButtonHeight;
                // The splitter position is reset before the relayout, so SetSplitterPosition sees
                // a changed value and applies the new button height.
                _Splitter.SplitPosition = -1;
                this.ReOrganizeLayout(DisplayedButtons);
            }
        }
        #endregion Footer-Events
        #region CollapsedGroupButton-Events
        /// <summary>
        /// Handles the Click event of the CollapsedButton control.
        /// </summary>
        void CollapsedGroupButton_Click(object sender, EventArgs e) {
            // Opens only when the pane is collapsed, no window is open yet, a group is selected
            // and the window is not disabled. The checked state stops a second window from
            // opening.
            if(_CollapsedGroupButton.Visible && !_CollapsedGroupButton.Checked && _CurrentGroup != null && !_DisableOverflowWindow) {
                _CollapsedGroupButton.Checked = true;
                // The group's right edge, so by default the window opens to the right of the
                // narrow strip.
                Point pos = PointToScreen(new Point(_CurrentGroup.Left + _CurrentGroup.Width, _CurrentGroup.Top));
                bool leftAligned = false;
                // A right-docked navigator (see OnDockChanged) opens the window on its left side
                // instead.
                if(_Caption.Alignment == HorizontalAlignment.Right) {
                    leftAligned = true;
                    pos.X = PointToScreen(Point.Empty).X;
                }
                // The window borrows the current group itself and gives it the width the pane had
                // before it collapsed.
                DropDownManager.DropDown(this, _CurrentGroup, this, OnDropDownManagerCloseUp, RectangleToScreen(_CurrentGroup.DisplayRectangle), new Size(_ExpandedWidth, _CurrentGroup.Height), pos, leftAligned);
            }
        }

        /// <summary>
        /// Called when [drop down manager close up].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnDropDownManagerCloseUp(object sender, EventArgs e) {
            // Closes the window, clears the checked state so it can open again, and puts the group
            // back into the client area it was borrowed from.
            DropDownManager.CloseDropDown(this.Parent);
            _CollapsedGroupButton.Checked = false;
            _CurrentGroup.Bounds = ClientArea;
        }
        #endregion CollapsedGroupButton-Events
        #region Caption-Events
        /// <summary>
        /// Handles the ExpandedChanged event of the Caption control.
        /// </summary>
        private void Caption_ExpandedChanged(object sender, EventArgs e) {
            #region Auto-Hide when used in a SplitContainer
            this.SuspendLayout();

            // store the expanded width
            if(!_Caption.Expanded) {
                // The width is kept from before collapsing, but never less than the collapsed
                // width, so expanding always gives at least 35 pixels.
                _ExpandedWidth = this.Width < _CollapsibleWidth ? _CollapsibleWidth : this.Width;
            }

            // handle the case when navigator is embedded in a split container    
            if(this.Parent != null && this.Parent.Parent != null && this.Parent.Parent is SplitContainer) {
                SplitContainer parent = this.Parent.Parent as SplitContainer;
                if(parent != null)
                    parent.SplitterDistance = _Caption.Expanded ? _ExpandedWidth : _CollapsibleWidth;
            }

            // natural behaviour
            if(!_Caption.Expanded)
                this.Width = _CollapsibleWidth;
            else
                this.Width = _ExpandedWidth;
            #endregion Auto-Hide when used in a SplitContainer
            // With no group selected nothing is shown in the strip. The collapsed button stays
            // hidden.
            if(_CurrentGroup != null) {
                _CollapsedGroupButton.Visible = !_Caption.Expanded;
                _CollapsedGroupButton.BringToFront();
                _CollapsedGroupButton.Text = _CurrentGroup.Text;
                _CurrentGroup.Visible = _Caption.Expanded;
            }
            OnCollapseChanged(EventArgs.Empty);
            this.ResumeLayout();
        }
        #region OptionsContextMenu-Events
        /// <summary>
        /// Handles the Click event of the ContextMenuItem control.
        /// </summary>
        void ContextMenuItem_Click(object sender, EventArgs e) {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if(item != null) {
                switch(item.Name) {
                    case BTN_ADDBUTTONS:
                        // The same bounds as the menu's enabled states, checked again because the
                        // state may have changed while the menu was open.
                        if(GetVisibleButtonCount(VisibleType.Visible) > this.DisplayedButtons) {
                            this.DisplayedButtons++;
                        }
                        break;
                    case BTN_REMOVEBUTTONS:
                        if(this.DisplayedButtons > 0) {
                            this.DisplayedButtons--;
                        }
                        break;
                    case BTN_NAVOPTIONS:
                        // The dialog edits the groups directly. BeginUpdate holds off per-group
                        // reselection until it closes, and EndUpdate runs even on Cancel.
                        using(frmNavigatorOptions options = new frmNavigatorOptions()) {
                            int count = _DisplayedButtons;
                            options.Groups = _Groups;
                            _Groups.BeginUpdate();
                            if(options.ShowDialog(this.FindForm()) == DialogResult.OK) {
                                // The event is raised only on OK, and only if the dialog changed
                                // the count.
                                if(_DisplayedButtons != count) {
                                    OnDisplayedButtonCountChanged(EventArgs.Empty);
                                }
                            }
                            _Groups.EndUpdate();
                            if(_CurrentGroup != null && _CurrentGroup.Hidden) CurrentGroup = FindAnotherGroup(_CurrentGroup);
                        }
                        break;
                    default:
                        // Group items are named after their group key. A name that matches no
                        // group is ignored when the indexer returns null.
                        NavigatorGroup group = _Groups[item.Name];
                        if(group != null) {
                            // Hiding follows the item's check state as it is when Click runs.
                            // Group_PropertyChanged then does the relayout.
                            group.Hidden = item.Checked;
                        }
                        break;
                }
            }
        }
        #endregion OptionsContextMenu-Events
        #endregion Caption-Events
        #endregion Event-Processing
        #region On-Methods
        /// <summary>
        /// Called when [before group deselecting].
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns><c>true</c> if group deselect is allowed</returns>
        protected virtual bool OnBeforeGroupDeselecting(NavigatorGroup page) {
            if(BeforeGroupDeselecting != null) {
                // The index comes from the current list, so it is -1 for a group that is not in
                // Groups.
                NavigatorCancelEventArgs args = new NavigatorCancelEventArgs(page, _Groups.IndexOf(page), false);
                BeforeGroupDeselecting(this, args);
                // Selection goes ahead unless a handler set Cancel. With no handlers it always
                // goes ahead.
                return !args.Cancel;
            }
            return true;
        }
        /// <summary>
        /// Called when [before group selecting].
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns><c>true</c> if group select is allowed</returns>
        protected virtual bool OnBeforeGroupSelecting(NavigatorGroup page) {
            if(BeforeGroupSelecting != null) {
                NavigatorCancelEventArgs args = new NavigatorCancelEventArgs(page, _Groups.IndexOf(page), false);
                BeforeGroupSelecting(this, args);
                return !args.Cancel;
            }
            return true;
        }
        /// <summary>
        /// Called when [before group closing].
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns><c>true</c> if group close is allowed</returns>
        protected virtual bool OnBeforeGroupClosing(NavigatorGroup page) {
            if(BeforeGroupClosing != null) {
                NavigatorCancelEventArgs args = new NavigatorCancelEventArgs(page, _Groups.IndexOf(page), false);
                BeforeGroupClosing(this, args);
                return !args.Cancel;
            }
            return true;
        }
        /// <summary>
        /// Called when [after group deselected].
        /// </summary>
        /// <param name="page">The page.</param>
        protected virtual void OnAfterGroupDeselected(NavigatorGroup page) {
            if(AfterGroupDeselected != null) {
                AfterGroupDeselected(this, new NavigatorEventArgs(page, _Groups.IndexOf(page)));
            }
        }
        /// <summary>
        /// Called when [after group selected].
        /// </summary>
        /// <param name="page">The page.</param>
        protected virtual void OnAfterGroupSelected(NavigatorGroup page) {
            if(AfterGroupSelected != null) {
                AfterGroupSelected(this, new NavigatorEventArgs(page, _Groups.IndexOf(page)));
            }
        }
        /// <summary>
        /// Called when [after group closed].
        /// </summary>
        /// <param name="page">The page.</param>
        protected virtual void OnAfterGroupClosed(NavigatorGroup page) {
            if(AfterGroupClosed != null) {
                AfterGroupClosed(this, new NavigatorEventArgs(page, _Groups.IndexOf(page)));
            }
        }
        /// <summary>
        /// Called when [after selected index changed].
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAfterSelectedIndexChanged(EventArgs e) {
            if(AfterSelectedIndexChanged != null) {
                AfterSelectedIndexChanged(this, e);
            }
        }
        /// <summary>
        /// Called when [collapse changed].
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnCollapseChanged(EventArgs e) {
            if(CollapseChanged != null) {
                CollapseChanged(this, e);
            }
        }
        /// <summary>
        /// Called when [displayed button count changed].
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDisplayedButtonCountChanged(EventArgs e) {
            if(DisplayedButtonsCountChanged != null) {
                DisplayedButtonsCountChanged(this, e);
            }
        }
        #endregion On-Methods

        #region Inherited methods and properties
        /// <summary>
        /// This Method is required for mouse-over capabilities
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnValidateMouseMove(EventArgs e) {
            // Uses the screen cursor instead of mouse messages, so enter and leave are also
            // detected over child controls that take the messages themselves.
            bool state = ClientRectangle.Contains(PointToClient(Control.MousePosition));
            // Enter and leave fire only on a change of state, not on every mouse move.
            if(state != _LastState) {
                _LastState = state;
                if(_LastState) {
                    base.OnMouseEnter(e);
                }
                else {
                    base.OnMouseLeave(e);
                }
            }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.HandleCreated"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            // One shared filter serves every navigator in the application. The first handle
            // installs it and later ones register with it.
            this._Filter = MessageFilterManager.Instance.GetMessageFilter(typeof(MouseMoveMessageFilter)) as MouseMoveMessageFilter;
            if(this._Filter == null) {
                MessageFilterManager.Instance.AddMessageFilter(this._Filter = new MouseMoveMessageFilter(this), true);
            }
            else {
                this._Filter.AddRecipient(this);
            }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.HandleDestroyed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnHandleDestroyed(EventArgs e) {
            base.OnHandleDestroyed(e);
            if(this._Filter == null) {
                return;
            }
            // The filter is removed from the manager only when this is its last navigator.
            // Otherwise only this navigator is unregistered.
            if(this._Filter.Count > 1) {
                this._Filter.RemoveRecipient(this);
                this._Filter = null;
            }
            else {
                MessageFilterManager.Instance.RemoveMessageFilter(this._Filter);
                this._Filter = null;
            }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e) {
            if(_Decorator != null) {
                // A decorator returning true replaces the painting completely. AfterPaint then
                // does not run either.
                if(!_Decorator.BeforePaint(e)) {
                    base.OnPaint(e);
                    _Decorator.AfterPaint(e);
                }
            }
            else
                base.OnPaint(e);
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.PaintBackground"/> event.
        /// </summary>
        /// <param name="pevent">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent) {
            if(_Decorator != null) {
                if(!_Decorator.BeforePaintBackground(pevent)) {
                    base.OnPaintBackground(pevent);
                    _Decorator.AfterPaintBackground(pevent);
                }
            }
            else
                base.OnPaintBackground(pevent);

        }
        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"/> to process.</param>
        protected override void WndProc(ref Message m) {
            if(_Decorator != null) {
                // A decorator returning true swallows the message. Neither the base handling nor
                // AfterWndProc runs.
                if(!_Decorator.BeforeWndProc(ref m)) {
                    base.WndProc(ref m);
                    _Decorator.AfterWndProc(ref m);
                }
            }
            else
                base.WndProc(ref m);
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // Widening past the collapsed width, for example with a parent splitter, expands the
            // pane again without the caption button.
            if(this.Width > _CollapsibleWidth && !_Caption.Expanded) {
                _Caption.Expanded = true;
            }
            ReOrganizeLayout(DisplayedButtons);
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.DockChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnDockChanged(EventArgs e) {
            base.OnDockChanged(e);
            // The overflow window opens to the side facing away from the dock edge. Top and Bottom
            // keep the current alignment.
            switch(this.Dock) {
                case DockStyle.None:
                case DockStyle.Left:
                case DockStyle.Fill:
                    _Caption.Alignment = HorizontalAlignment.Left;
                    break;
                case DockStyle.Right:
                    _Caption.Alignment = HorizontalAlignment.Right;
                    break;
                case DockStyle.Top:
                case DockStyle.Bottom:
                    break;
            }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            this.ReOrganizeLayout(DisplayedButtons);
        }

        /// <summary>
        /// This function is only used for miscerllaneous inner management logic
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="specified"></param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified) {
            // Only the first scale factor is recorded. Later rescaling does not change
            // ButtonHeight.
            if(_AutoScaleFactor == new SizeF(1f, 1f)) {
                _AutoScaleFactor = factor;
            }

            base.ScaleControl(factor, specified);
        }
        /// <summary>
        /// Surpressing the base functionality
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ControlCollection Controls {
            get {
                return base.Controls;
            }
        }
        #region Surpressing base class behaviour
        /// <summary>
        /// Gets or sets padding within the control.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.Windows.Forms.Padding"/> representing the control's internal spacing characteristics.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Padding Padding {
            get {
                return base.Padding;
            }
            set {
                base.Padding = value;
            }
        }
        /// <summary>
        /// Gets or sets the shortcut menu associated with the control.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.Windows.Forms.ContextMenu"/> representing the shortcut menu associated with the control. The default is null wherein 
        /// ContextMenuStrip property will be used.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override ContextMenu ContextMenu {
            get {
                return base.ContextMenu;
            }
            set {
                base.ContextMenu = value;
            }
        }
        /// <summary>
        /// Gets or sets the shortcut menu associated with the control.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.Windows.Forms.ContextMenuStrip"/> representing the shortcut menu associated with the control. The default is null wherein 
        /// ContextMenu property will be used.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override ContextMenuStrip ContextMenuStrip {
            get {
                return base.ContextMenuStrip;
            }
            set {
                base.ContextMenuStrip = value;
            }
        }
        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        /// <value></value>
        /// <returns> A <see cref="T:System.Drawing.Color"/> that represents the background color of the control. The default is the value of the <see cref="P:System.Windows.Forms.Control.DefaultBackColor"/> property.</returns>
        /// <PermissionSet><IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" PerformanceCounters="Instrumented"/><IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, Assertion"/><IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode"/><IPermission class="System.Security.Permissions.PermissionSetAttribute, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" All="*Null*"/><IPermission class="System.Net.DnsPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/></PermissionSet>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BackColor {
            get {
                return base.BackColor;
            }
            set {
                base.BackColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        /// <value></value>
        /// <returns> The foreground <see cref="T:System.Drawing.Color"/> of the control. The default is the value of the <see cref="P:System.Windows.Forms.Control.DefaultForeColor"/> property.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color ForeColor {
            get {
                return base.ForeColor;
            }
            set {
                base.ForeColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        /// <value></value>
        /// <returns> An <see cref="T:System.Drawing.Image"/> that represents the image to display in the background of the control.</returns>
        /// <exception cref="T:System.ArgumentException">The assigned value is equal to <see cref="T:System.Windows.Forms.Control"/>. </exception>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Image BackgroundImage {
            get {
                return base.BackgroundImage;
            }
            set {
                base.BackgroundImage = value;
            }
        }
        /// <summary>
        /// Gets or sets the background image layout as defined in the <see cref="T:System.Windows.Forms.ImageLayout"/> enumeration.
        /// </summary>
        /// <value></value>
        /// <returns> One of the <see cref="T:System.Windows.Forms.ImageLayout"/> values.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override ImageLayout BackgroundImageLayout {
            get {
                return base.BackgroundImageLayout;
            }
            set {
                base.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control should resize to fit its contents.
        /// </summary>
        /// <value></value>
        /// <returns> true if the control adjusts its width and height to fit its contents; otherwise, false. The default is false.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override bool AutoSize {
            get {
                return base.AutoSize;
            }
            set {
                base.AutoSize = value;
            }
        }
        #endregion Surpressing base class behaviour
        #endregion Inherited methods and properties
        #region Listener-Class
        /// <summary>
        /// Message filter for mouse events
        /// </summary>
        private class MouseMoveMessageFilter : IMessageFilter {
            /// <summary>
            /// All navigators that have a handle at the moment, newest first (see AddRecipient).
            /// </summary>
            private readonly List<OutlookNavigator> _Navigators;

            /// <summary>
            /// Initializes a new instance of the <see cref="MouseMoveMessageFilter"/> class.
            /// </summary>
            /// <param name="ctrl">The CTRL.</param>
            public MouseMoveMessageFilter(OutlookNavigator ctrl) {
                this._Navigators = new List<OutlookNavigator>();
                this._Navigators.Add(ctrl);
            }

            /// <summary>
            /// Filters out a message before it is dispatched.
            /// </summary>
            /// <param name="m">The message to be dispatched. You cannot modify this message.</param>
            /// <returns>
            /// 	<c>true</c> to filter the message and stop it from being dispatched; otherwise, <c>false</c>.
            /// </returns>
            public bool PreFilterMessage(ref Message m) {
                if(m.Msg == 0x200) {
                    foreach(OutlookNavigator item in _Navigators) {
                        item.OnValidateMouseMove(EventArgs.Empty);
                    }
                }
                return false;
            }

            /// <summary>
            /// Adds the recipient.
            /// </summary>
            /// <param name="ctrl">The CTRL.</param>
            public void AddRecipient(OutlookNavigator ctrl) {
                // Inserted at the front, so the newest navigator is checked first.
                this._Navigators.Insert(0, ctrl);
            }

            /// <summary>
            /// Gets the count.
            /// </summary>
            /// <value>The count.</value>
            public int Count {
                get {
                    return this._Navigators.Count;
                }
            }

            /// <summary>
            /// Removes the recipient.
            /// </summary>
            /// <param name="ctrl">The CTRL.</param>
            public void RemoveRecipient(OutlookNavigator ctrl) {
                this._Navigators.Remove(ctrl);
            }
        }
        #endregion Listener-Class
        #region IDecorated Members
        /// <summary>
        /// Gets or sets the decorator.
        /// </summary>
        /// <value>The decorator.</value>
        Decorator IDecorated.Decorator {
            get {
                return _Decorator;
            }
            set {
                _Decorator = value;
                // Replacing the decorator refreshes the options glyph. A null decorator is not
                // accepted here, because GetDropDownGlyph is called on it.
                _DropDownButton.Image = _Decorator.GetDropDownGlyph(DropDownGlyps.Normal);
            }
        }

        /// <summary>
        /// Invalidates this instance.
        /// </summary>
        void IDecorated.Invalidate() {
            this.Invalidate();
        }
        #endregion IDecorated Members
        #region Fields
        private Decorator _Decorator;
        /// <summary>
        /// Holds the caption
        /// </summary>
        private readonly NavigatorCaption _Caption;
        /// <summary>
        /// The bottom-toolbar
        /// </summary>
        private readonly ToolStrip _ToolStrip;
        /// <summary>
        /// The splitter
        /// </summary>
        private readonly Splitter _Splitter;
        /// <summary>
        /// The button container
        /// </summary>
        private Panel _ButtonContainer;
        /// <summary>
        /// The groups
        /// </summary>
        private NavigatorGroupCollection _Groups = null;
        /// <summary>
        /// The overflow buttons
        /// </summary>
        private Dictionary<NavigatorGroup, ToolStripButton> _OverflowButtons = null;
        /// <summary>
        /// The buttons
        /// </summary>
        private Dictionary<NavigatorGroup, NavigatorButton> _Buttons = null;
        /// <summary>
        /// The drop down button
        /// </summary>
        private ToolStripButton _DropDownButton = null;
        /// <summary>
        /// The current group
        /// </summary>
        private NavigatorGroup _CurrentGroup = null;
        /// <summary>
        /// The collapsed group button
        /// </summary>
        private NavigatorGroupButton _CollapsedGroupButton = null;
        /// <summary>
        /// The button heigt
        /// </summary>
        private readonly int _ButtonHeight = 30;
        /// <summary>
        /// The collapsible width
        /// </summary>
        private readonly int _CollapsibleWidth = 35;
        /// <summary>
        /// The max displayed buttons
        /// </summary>
        private int _MaxDisplayedButtons = 0;

        /// <summary>
        /// Number of groups currently shown as large buttons. It is kept no higher than
        /// MaxDisplayedButtons.
        /// </summary>
        private int _DisplayedButtons = 0;
        /// <summary>
        /// The expanded width
        /// </summary>
        private int _ExpandedWidth = 0;
        #region OptionsContextMenu
        /// <summary>
        /// The NavigatorOptionsMenu
        /// </summary>
        private ContextMenuStrip _ContextMenu;
        /// <summary>
        /// Item names used to dispatch clicks. They share one namespace with group keys in the
        /// options menu.
        /// </summary>
        private const string BTN_DROPDOWN = "DropDown";
        private const string BTN_ADDBUTTONS = "AddButtons";
        private const string BTN_REMOVEBUTTONS = "RemoveButtons";
        private const string BTN_NAVOPTIONS = "NavOptions";
        private const string BTN_ADDORREMOVE = "AddOrRemove";
        #endregion OptionsContextMenu
        /// <summary>
        /// Disables the overflow window
        /// </summary>
        private bool _DisableOverflowWindow;
        /// <summary>
        /// Selects which groups GetVisibleButtonCount counts, based only on each group's Hidden
        /// flag.
        /// </summary>
        private enum VisibleType { All, Visible, Unvisible };
        /// <summary>
        /// The automatic scale factor
        /// </summary>
        private SizeF _AutoScaleFactor = new SizeF(1f, 1f);
        /// <summary>
        /// Set while this navigator is registered with the shared mouse filter, and null after its
        /// handle is destroyed.
        /// </summary>
        private MouseMoveMessageFilter _Filter;
        /// <summary>
        /// The last state
        /// </summary>
        private bool _LastState;
        #endregion Fields
    }
}

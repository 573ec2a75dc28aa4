/*
 * Implements a collapsible tabbed container. Each GroupPanel added to Groups gets a
 * ToolStripButton on a strip at the top, and selecting a button shows that panel filling the area
 * below the strip while the other panels stay hidden. Expanding or collapsing resizes the control
 * along Direction, either to the remembered expanded size or down to little more than the strip.
 * OnResize both records that size and reapplies the state, so SetExpandState and OnResize call
 * into each other. Collection events from Groups drive the strip buttons and the child controls,
 * and selection changes pass through cancellable Before events that are followed by After events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Basis.Windows.Forms.Renderer;
using Basis.Windows.Forms.Design;

namespace Basis.Windows.Forms
{
    /// <summary>
    /// An alternative to TabControl that can be expanded to show pages or collapsed to display
    /// a banner along one of its edges. The banner remains fixed while the container can expand 
    /// out (either from docking, anchoring, or being positioned into free space) to disply its
    /// containing controls. 
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TabControl))]
    [Designer(typeof(ExpandableGroupBoxDesigner))]
    public class ExpandableGroupBox : Control, IDecorated
    {

        /// <summary>
        /// Strip_ItemClicked tells the two fixed buttons apart from page buttons by these names.
        /// </summary>
        private const string BTN_EXPAND = "Expand";
        private const string BTN_CLOSE = "Close";


        /// <summary>
        /// Supplies the glyphs and may take over painting and WndProc; Initialize reads glyphs from
        /// it, so it must exist before Initialize runs.
        /// </summary>
        private Decorator _Decorator;

        private GroupBox.BaseGroupStrip _Strip;
        private GroupBox.GroupPanelCollection _Panels;
        private GroupBox.GroupPanel _CurrentPanel;
        private ToolStripButton _ExpandButton;
        private ToolStripButton _CloseButton;

        /// <summary>
        /// Extra inset that only DisplayRectangle applies; ContainerArea ignores it.
        /// </summary>
        private Padding _ContainerPadding;
        private ExpandableGroubBoxDirections _Direction;
        /// <summary>
        /// Last size the control had while expanded. OnResize refreshes it only while expanded, so
        /// collapsing and then expanding restores it.
        /// </summary>
        private Size _ExpansionSize;
        private Border3DSide _BorderSides;
        private bool _Expanded;
        private bool _ShowCloseButton;

        #region Events

        /// <summary>
        /// Redeclared with new so that the designer and the editor do not offer it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackColorChanged;


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler PaddingChanged;


        /// <summary>
        /// Before events let handlers cancel the step; After events report the outcome with the
        /// group and its index in Groups.
        /// </summary>
        public event GroupBox.GroupPanelCancelEventHandler BeforeGroupDeselecting;
        public event GroupBox.GroupPanelCancelEventHandler BeforeGroupSelecting;
        public event GroupBox.GroupPanelCancelEventHandler BeforeGroupClosing;
        public event GroupBox.GroupPanelEventHandler AfterGroupDeselected;
        public event GroupBox.GroupPanelEventHandler AfterGroupSelected;
        public event GroupBox.GroupPanelEventHandler AfterGroupClosed;

        public event EventHandler AfterSelectedIndexChanged;
        public event EventHandler BorderSidesChanged;
        public event EventHandler ExpansionStateChanged;

        #endregion Events

        #region Initialization

        public ExpandableGroupBox()
        {
            // Allows child controls to get control state from this control's container
            SetStyle(ControlStyles.ContainerControl, true);


            // Needed before Label-style translucent BackColor values can be assigned, since
            // WinForms rejects such colors without this style.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);


            // Invalidates content so it is redrawn during resize operations
            SetStyle(ControlStyles.ResizeRedraw, true);

            UpdateStyles();

            // The strip is created before Initialize because the Padding and Expanded setters
            // called there already reach OnResize and SetExpandState, which read _Strip.
            _Strip = new GroupBox.BaseGroupStrip(this);
            _Panels = new GroupBox.GroupPanelCollection();
            // Obtained before Initialize, which fetches the close and expand glyphs from it.
            _Decorator = StyleManager.Decorate(this);

            Initialize();
        }

        #endregion Initialization

        private void Initialize()
        {
            // These go through their setters, so OnResize and SetExpandState already run here;
            // SetExpandGlyph skips the expand button because it does not exist yet.
            Padding = new Padding(1);
            BorderSides = Border3DSide.All;
            Expanded = false;


            // From here on, changes to the collection drive the strip buttons and the child
            // controls.
            _Panels.AfterCleared += Pages_AfterCleared;
            _Panels.AfterPageAdded += Pages_AfterPageAdded;
            _Panels.AfterPageRemoved += Pages_AfterPageRemoved;
            _Panels.BeforePageRemoved += Pages_BeforePageRemoved;


            // setup strip the tabs are housed in
            _Strip.GripStyle = ToolStripGripStyle.Hidden;
            _Strip.Stretch = true;
            _Strip.AllowItemReorder = false;
            _Strip.AllowDrop = true;
            _Strip.Dock = DockStyle.Top;
            _Strip.ItemAdded += Strip_ItemAdded;
            _Strip.ItemRemoved += Strip_ItemRemoved;
            // With AutoSize off, the strip keeps this fixed height, and SetExpandState uses that
            // height as the collapsed thickness.
            _Strip.AutoSize = false;
            _Strip.Height = 22;
            Controls.Add(_Strip);
            // Any resize of the strip re-runs this control's layout.
            _Strip.Resize += Strip_Resize;
            _Strip.DoubleClick += Strip_DoubleClick;
            _Strip.ItemClicked += new ToolStripItemClickedEventHandler(Strip_ItemClicked);

            // Create close group button
            // Do this first so it docks before the expand button
            _CloseButton = new ToolStripButton(Resources.Strings.TAB_CloseCurrent);
            _CloseButton.Name = BTN_CLOSE;
            _CloseButton.Alignment = ToolStripItemAlignment.Right;
            _CloseButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Stays disabled until SetCloseState finds a closable current panel.
            _CloseButton.Enabled = false;
            _CloseButton.Image = _Decorator.GetCloseGlyph();
            _CloseButton.Overflow = ToolStripItemOverflow.Never;
            _Strip.Items.Add(_CloseButton);


            // Create expand group button
            _ExpandButton = new ToolStripButton();
            _ExpandButton.Name = BTN_EXPAND;
            _ExpandButton.Alignment = ToolStripItemAlignment.Right;
            _ExpandButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _ExpandButton.Enabled = true;
            _ExpandButton.Image = _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Up);
            _ExpandButton.Overflow = ToolStripItemOverflow.Never;
            _Strip.Items.Add(_ExpandButton);


            // Fallback size used until the control is first resized while expanded.
            _ExpansionSize = new Size(100, 100);
            // Setting the field to true and then the property to false forces the setter into its
            // change branch. The close button is removed and the expand button is re-added,
            // leaving only the expand button on the strip.
            _ShowCloseButton = true;
            ShowCloseButton = false;
        }



        /// <summary>
        /// Direct cast that throws InvalidCastException when the value is not a T, unlike the
        /// as-casts used elsewhere.
        /// </summary>
        private T Cast<T>(object value)
        {
            return (T)value;
        }

        /// <summary>
        /// Does nothing if a BeforeGroupClosing handler cancels. AfterGroupClosed is raised even
        /// when the page was not in the collection, with the index the page had.
        /// </summary>
        private void ClosePanel(GroupBox.GroupPanel page)
        {
            if (OnBeforeGroupClosing(page))
            {
                var index = _Panels.IndexOf(page);
                if (_Panels.Contains(page))
                {
                    _Panels.Remove(page);
                }
                OnAfterGroupClosed(page, index);
            }
        }

        /// <summary>
        /// Deselecting the current panel is asked for first; if that is cancelled, nothing changes.
        /// If selecting the new panel is then cancelled, dirty stays false and _CurrentPanel keeps
        /// the old panel. Selecting the panel that is already current does nothing.
        /// </summary>
        private void SetCurrentPanel(GroupBox.GroupPanel page)
        {
            var dirty = false;
            var current = _CurrentPanel;
            var next = page;




            if (current == null || !ReferenceEquals(next, current))
            {
                if (current != null)
                {
                    if (OnBeforeGroupDeselecting(current))
                    {
                        OnAfterGroupDeselected(current);
                    }
                    else
                    {
                        return;
                    }
                }


                if (next != null)
                {
                    if (OnBeforeGroupSelecting(next))
                    {
                        dirty = true;
                        OnAfterGroupSelected(next);
                    }
                }
            }


            // Only when both steps pass are the current panel, the checked button and the
            // visibility switched.
            if (dirty)
            {
                _CurrentPanel = next;
                _CurrentPanel.Dock = DockStyle.Fill;
                var item = next.Item as ToolStripButton;
                if (item != null)
                {
                    _Strip.SelectedButton = item;
                    item.Checked = true;
                    BringIntoView(item);
                }


                // The panel is shown only while expanded, so a collapsed box still tracks the
                // selection but keeps the panel hidden.
                if (Controls.Contains(next))
                {
                    next.Visible = Expanded;
                    next.BringToFront();
                }


                // Cast directly, so Item must be the ToolStripButton created in
                // Pages_AfterPageAdded.
                if (current != null)
                {
                    Cast<ToolStripButton>(current.Item).Checked = false;
                    current.Visible = false;
                }
                OnAfterSelectedIndexChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Returns at once while the strip has no width. Otherwise it resets the strip's
        /// OverJumpedEntries to -1 and raises it by one per layout pass until the button is
        /// Available, stopping once the value passes the item count. For example, with 5 items
        /// there are at most 7 passes (values 0 to 6). If the button was already Available, the
        /// displayed items are only refreshed.
        /// </summary>
        private void BringIntoView(ToolStripButton button)
        {
            var refreshed = false;
            if (_Strip.Width <= 0) return;
            _Strip.OverJumpedEntries = -1;
            while ((!button.Available) && _Strip.OverJumpedEntries <= _Strip.Items.Count)
            {
                _Strip.OverJumpedEntries++;
                _Strip.PerformLayout();
                refreshed = true;
            }


            if (!refreshed)
            {
                _Strip.RefreshDisplayedItems();
            }
        }



        /// <summary>
        /// Horizontal changes only Height and Vertical changes only Width; the other dimension is
        /// left to docking or the caller. Collapsed, the thickness is the strip height plus
        /// padding: with a 22 pixel strip and Padding 1 that is 22 + 2 - 1 = 23 high, or 22 + 2 =
        /// 24 wide. Setting Height or Width raises OnResize, which sets Expanded again; that second
        /// pass assigns the same size, so no further resize follows.
        /// </summary>
        private void SetExpandState(bool expanded)
        {

            switch (Direction)
            {

                case ExpandableGroubBoxDirections.Horizontal:
                    if (expanded)
                    {
                        // A stored height of 0 falls back to 100, and the vertical branch treats
                        // width the same way.
                        Height = _ExpansionSize.Height == 0 ? 100 : _ExpansionSize.Height;
                    }
                    else
                    {
                        Height = _Strip.Height + Padding.Vertical - 1;
                    }
                    break;

                case ExpandableGroubBoxDirections.Vertical:
                    if (expanded)
                    {
                        Width = _ExpansionSize.Width == 0 ? 100 : _ExpansionSize.Width;
                        // Setting Width re-enters here through OnResize, which may have added it.
                        if (ShowCloseButton && !_Strip.Items.Contains(_CloseButton))
                        {
                            _Strip.Items.Insert(_Strip.Items.Count, _CloseButton);
                        }
                    }
                    else
                    {
                        Width = _Strip.Height + Padding.Horizontal;
                        // In the collapsed vertical banner, the close button is taken off the
                        // strip.
                        _Strip.Items.Remove(_CloseButton);
                    }
                    break;
            }
            if (_CurrentPanel != null)
            {
                _CurrentPanel.Visible = expanded;
            }

            // The glyph reads Expanded, which callers assign before calling here.
            SetExpandGlyph();
        }


        /// <summary>
        /// Picks the arrow from Direction, the fixed edge given by Dock or Anchor, and Expanded.
        /// For example, Horizontal docked to Top shows Up while expanded and Down while collapsed,
        /// and these are swapped without a Top dock or Top anchor. Vertical with Right dock or
        /// anchor shows Right while expanded and Left while collapsed, and these are swapped
        /// otherwise.
        /// </summary>
        private void SetExpandGlyph()
        {
            // Null while Initialize sets Expanded before the button is created.
            if (_ExpandButton != null)
            {
                if (_Direction == ExpandableGroubBoxDirections.Horizontal)
                {
                    if (Dock == DockStyle.Top || (Anchor & AnchorStyles.Top) == AnchorStyles.Top)
                        _ExpandButton.Image = Expanded ? _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Up) : _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Down);
                    else
                        _ExpandButton.Image = Expanded ? _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Down) : _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Up);
                }
                else
                {
                    if (Dock == DockStyle.Right || (Anchor & AnchorStyles.Right) == AnchorStyles.Right)
                        _ExpandButton.Image = Expanded ? _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Right) : _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Left);
                    else
                        _ExpandButton.Image = Expanded ? _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Left) : _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Right);
                }
            }
        }


        /// <summary>
        /// Enables the close button only when there is a current panel that allows closing. It is
        /// re-run after pages are added or removed and whenever a page's CanClose changes.
        /// </summary>
        private void SetCloseState()
        {
            _CloseButton.Enabled = _Panels.Count > 0 && _CurrentPanel != null && _CurrentPanel.CanClose;
        }

        #region Properties

        internal GroupBox.BaseGroupStrip Strip
        {
            get { return _Strip; }
        }

        /// <summary>
        /// Area below the strip inside Padding; DisplayRectangle is the same area, further inset by
        /// ContainerPadding.
        /// </summary>
        internal Rectangle ContainerArea
        {
            get
            {
                return new Rectangle(Padding.Left, _Strip.Top + _Strip.Height,
                    Width - (Padding.Left + Padding.Right), Height - (_Strip.Top + _Strip.Height + Padding.Bottom));
            }
        }


        /// <summary>
        /// Setting it only repaints; it does not start a layout pass by itself.
        /// </summary>
        internal Padding ContainerPadding
        {
            get { return _ContainerPadding; }
            set { _ContainerPadding = value; Invalidate(); }
        }


        internal ToolStripButton ExpandButton
        {
            get { return _ExpandButton; }
        }


        internal ToolStripButton CloseButton
        {
            get { return _CloseButton; }
        }


        /// <summary>
        /// The actual size in pixels the expanded container area is on open
        /// </summary>
        public Size ExpandedSize
        {
            get { return _ExpansionSize; }
            // Resizes immediately only while expanded; otherwise the value waits for the next
            // expansion. OnResize also overwrites it whenever the expanded control is resized.
            set
            {
                _ExpansionSize = value;
                if (Expanded) SetExpandState(Expanded);
            }
        }

        /// <summary>
        /// Groups that have been added to the pager
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(GroupBox.GroupPanelCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public GroupBox.GroupPanelCollection Groups
        {
            get { return _Panels; }
        }


        /// <summary>
        /// The currently selected page on the Strip
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GroupBox.GroupPanel CurrentGroup
        {
            get { return _CurrentPanel; }
            // null is ignored, so the selection cannot be cleared here; a cancelled Before event
            // also leaves the selection unchanged.
            set
            {
                if (value != null) SetCurrentPanel(value);
            }
        }


        /// <summary>
        /// O based index of the SelectedPage and its button on the Strip
        /// </summary>
        public int SelectedIndex
        {
            // -1 when no panel is current.
            get
            {

                if (_CurrentPanel != null)
                {
                    return _Panels.IndexOf(_CurrentPanel);
                }
                else
                {
                    return -1;
                }
            }
            // Out-of-range values, including -1, are ignored and leave the selection as it is.
            set
            {
                if (value < _Panels.Count && value >= 0)
                {
                    CurrentGroup = _Panels[value];
                }
            }
        }

        /// <summary>
        /// The direction the container expands and fold on the X or Y axis
        /// </summary>
        public ExpandableGroubBoxDirections Direction
        {
            get { return _Direction; }
            // Only the glyph is updated; the size is recomputed at the next SetExpandState call,
            // for example from the next resize.
            set
            {
                if (_Direction != value)
                {
                    _Direction = value;
                    SetExpandGlyph();
                }
            }
        }


        /// <summary>
        /// The collapsed or expanded state of the container
        /// </summary>
        public bool Expanded
        {
            get { return _Expanded; }
            // SetExpandState runs even when the value is unchanged, and OnResize relies on this to
            // reapply sizes. ExpansionStateChanged is raised only on an actual change, after the
            // resize.
            set
            {
                var changed = _Expanded != value;
                SetExpandState(_Expanded = value);
                if (changed)
                    OnExpansionStateChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Shows or hides the close group button
        /// </summary>
        public bool ShowCloseButton
        {
            get { return _ShowCloseButton; }
            // The expand button is removed and added back so that it stays the last item after the
            // close button is appended.
            set
            {
                if (_ShowCloseButton != value)
                {
                    _ShowCloseButton = value;
                    if (!value)
                        _Strip.Items.Remove(_CloseButton);
                    else
                        _Strip.Items.Add(_CloseButton);

                    _Strip.Items.Remove(_ExpandButton);
                    _Strip.Items.Add(_ExpandButton);
                }
            }
        }


        /// <summary>
        /// Which sides the container area will have a 3D border on
        /// </summary>
        public Border3DSide BorderSides
        {
            get { return _BorderSides; }
            // This setter only raises BorderSidesChanged and does not repaint by itself.
            set
            {
                if (_BorderSides != value)
                {
                    _BorderSides = value;
                    OnBorderSidesChanged(EventArgs.Empty);
                }
            }
        }

        #endregion Properties

        #region UserControl Overrides

        /// <summary>
        /// A decorator whose BeforePaint returns true suppresses both the base paint and
        /// AfterPaint. With no decorator, the base paint runs alone.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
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
        /// Same Before/After pattern as OnPaint, applied to the background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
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
        /// Same pattern for window messages: a true from BeforeWndProc keeps the message from the
        /// base procedure and from AfterWndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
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
        /// The size is recorded as the expanded size only while expanded and with both dimensions
        /// positive, so a collapsed size never replaces it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (Width > 0 && Height > 0 && Expanded)
                _ExpansionSize = Size;

            if (_Strip != null)
            {
                // Dock to top
                _Strip.Dock = DockStyle.None;
                // The strip is positioned by hand at the padding offset instead of being docked,
                // so Padding insets it on the left, top and right.
                _Strip.Location = new Point(Padding.Left, Padding.Top);

                // Width is assigned only when it differs, because each strip resize calls back
                // into OnResize through Strip_Resize.
                if (Width - (Padding.Left + Padding.Right) != _Strip.Width)
                {
                    _Strip.Width = Width - (Padding.Left + Padding.Right);
                }
            }

            // Keeps the current panel above the other children after the layout changes.
            if (_CurrentPanel != null)
            {
                _CurrentPanel.BringToFront();
            }

            // Reapplies the expansion sizes; SetExpandState explains why this reentry stops.
            Expanded = _Expanded; // Update expand state
        }


        /// <summary>
        /// Runs the layout once the window handle exists.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            OnResize(EventArgs.Empty);
        }


        /// <summary>
        /// The area inside the groupbox control's borders not including any strip buttons
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            // For example, with Width 200, Height 150, Padding 1, the strip at top 1 with height
            // 22, and no ContainerPadding, this gives (1, 23, 198, 126), since 150 - (1 + 22 + 1)
            // = 126.
            get {
                return new Rectangle(
                    Padding.Left + _ContainerPadding.Left,
                    _Strip.Top + _Strip.Height + _ContainerPadding.Top,
                    Width - (Padding.Left + Padding.Right) - (_ContainerPadding.Left + _ContainerPadding.Right),
                    Height - (_Strip.Top + _Strip.Height + Padding.Bottom) - (_ContainerPadding.Top + _ContainerPadding.Bottom));
            }
        }


        #endregion UserControl Overrides


        #region IDecorated Implementation

        /// <summary>
        /// A replaced decorator supplies new glyphs, so the expand glyph is fetched again; the
        /// close button keeps the image it got in Initialize.
        /// </summary>
        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set
            {
                _Decorator = value;
                SetExpandGlyph();
            }
        }

        void IDecorated.Invalidate()
        {
            Invalidate();
        }

        #endregion IDecorated Implementation


        #region Strip Events

        /// <summary>
        /// The fixed buttons are matched by Name first. Any other item with a Tag is taken as a
        /// page button and its Tag is selected. A Tag that is not a GroupPanel becomes null, which
        /// the CurrentGroup setter ignores.
        /// </summary>
        private void Strip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var item = e.ClickedItem;
            if (item.Name == BTN_EXPAND)
            {
                Expanded = !Expanded;
            }
            else if (item.Name == BTN_CLOSE)
            {
                ClosePanel(CurrentGroup);
            }
            else if (item.Tag != null)
            {
                var page = item.Tag as GroupBox.GroupPanel;
                CurrentGroup = page;
            }
        }

        /// <summary>
        /// Attached to each page button in Pages_AfterPageAdded. A right click shows the page's own
        /// ContextMenuStrip, if it has one, at the mouse location converted through this control's
        /// PointToScreen.
        /// </summary>
        private void Strip_ItemMouseDown(object sender, MouseEventArgs e)
        {
            var item = sender as ToolStripItem;
            if (item != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (item.Tag != null)
                    {
                        var page = item.Tag as GroupBox.GroupPanel;
                        if (page != null)
                        {
                            if (page.ContextMenuStrip != null)
                            {
                                page.ContextMenuStrip.Show(PointToScreen(e.Location));
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Keeps the strip width and the collapsed size in line when the strip changes size.
        /// </summary>
        private void Strip_Resize(object sender, System.EventArgs e)
        {
            OnResize(EventArgs.Empty);
        }

        private void Strip_ItemRemoved(object sender, ToolStripItemEventArgs e)
        {

        }
        private void Strip_ItemAdded(object sender, ToolStripItemEventArgs e)
        {

        }

        private void Strip_DoubleClick(object sender, EventArgs e)
        {
            Expanded = !Expanded; // Toggle expand state
        }

        #endregion Strip Events

        #region Page Collection Events

        /// <summary>
        /// Resets to the initial strip contents: every item is cleared, then the close button (when
        /// shown) and the expand button are added back in that order, so the expand button stays
        /// last. The current panel is dropped without any deselect events.
        /// </summary>
        private void Pages_AfterCleared(object sender, EventArgs e)
        {
            foreach (GroupBox.GroupPanel panel in _Panels)
            {
                panel.PropertyChanged -= Page_PropertyChanged;
                Controls.Remove(panel);
            }
            _CurrentPanel = null;
            SetCloseState();
            _Strip.Items.Clear();

            if (ShowCloseButton)
            {
                _Strip.Items.Add(_CloseButton);
            }
            _Strip.Items.Add(_ExpandButton);
        }

        /// <summary>
        /// Runs while the page is still in Groups, so its neighbour can be found by index: the last
        /// page moves to its predecessor, and any other page to its successor. With three pages,
        /// removing index 2 selects index 1, and removing index 0 selects index 1, which becomes
        /// index 0 after removal. Removing the only page gives -1, which SelectedIndex ignores,
        /// leaving no current panel.
        /// </summary>
        private void Pages_BeforePageRemoved(object sender, GroupBox.GroupPanelEventArgs e)
        {
            if (e.Panel != _CurrentPanel)
                return;

            var index = _Panels.IndexOf(e.Panel);

            // Find the new page index before the page is removed from the collection
            if (index >= _Panels.Count - 1)
                index--;
            else
                index++;

            // Clearing _CurrentPanel first means SetCurrentPanel raises no deselect events for the
            // page that is being removed.
            if (_CurrentPanel != null)
            {
                Cast<ToolStripButton>(_CurrentPanel.Item).Checked = false;
                _CurrentPanel.Visible = false;
                _CurrentPanel = null;
            }

            SelectedIndex = index;
        }


        /// <summary>
        /// Undoes what Pages_AfterPageAdded attached, then re-evaluates the close button, since the
        /// current panel may now be null.
        /// </summary>
        private void Pages_AfterPageRemoved(object sender, GroupBox.GroupPanelEventArgs e)
        {
            e.Panel.Item.MouseDown -= Strip_ItemMouseDown;
            e.Panel.PropertyChanged -= Page_PropertyChanged;
            _Strip.Items.Remove(e.Panel.Item);
            Controls.Remove(e.Panel);
            SetCloseState();
        }

        /// <summary>
        /// Inserting at the page's index keeps the page buttons in Groups order and ahead of the
        /// close and expand buttons. The panel starts hidden until SetCurrentPanel shows it, and
        /// the first page added is selected automatically.
        /// </summary>
        private void Pages_AfterPageAdded(object sender, GroupBox.GroupPanelEventArgs e)
        {
            var button = new ToolStripButton(e.Panel.Text);
            button.Name = e.Panel.Key; // Allows the disabled UI to work
            button.Tag = e.Panel;
            if (e.Panel.Icon != null)
            {
                button.Image = e.Panel.Icon.ToBitmap();
            }
            button.MouseDown += new MouseEventHandler(Strip_ItemMouseDown);
            e.Panel.PropertyChanged += new PropertyChangedEventHandler(Page_PropertyChanged);
            _Strip.Items.Insert(_Panels.IndexOf(e.Panel), button);
            e.Panel.Item = button;
            e.Panel.Dock = DockStyle.Fill;
            e.Panel.Visible = false;
            Controls.Add(e.Panel);

            if (_Panels.Count == 1)
            {
                CurrentGroup = e.Panel;
            }

            SetCloseState();
        }


        /// <summary>
        /// Mirrors a page's Text, Icon and ToolTipText onto its strip button, converting the Icon
        /// to a bitmap or clearing the image when it is null. A CanClose change re-evaluates the
        /// close button.
        /// </summary>
        private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var group = sender as GroupBox.GroupPanel;
            if (group != null)
            {
                switch (e.PropertyName)
                {
                    case "Text":
                        {
                            if (group.Item == null)
                                return;
                            else
                                group.Item.Text = group.Text;
                            break;
                        }

                    case "Icon":
                        {
                            if (group.Item == null)
                                return;
                            else
                                group.Item.Image = group.Icon == null ? null : group.Icon.ToBitmap();
                            break;
                        }

                    case "ToolTipText":
                        {
                            if (group.Item != null)
                                group.Item.ToolTipText = group.ToolTipText;
                            break;
                        }

                    case "CanClose":
                        {
                            SetCloseState();
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
        }

        #endregion Page Collection Events

        #region Raising event

        /// <summary>
        /// Returns true, meaning proceed, when there are no handlers or none of them set Cancel;
        /// the two following methods follow the same rule.
        /// </summary>
        protected virtual bool OnBeforeGroupDeselecting(GroupBox.GroupPanel group)
        {
            if (BeforeGroupDeselecting != null)
            {
                var e = new GroupBox.GroupBoxCancelEventArgs(group, _Panels.IndexOf(group), false);
                BeforeGroupDeselecting(this, e);
                return !e.Cancel;
            }
            return true;
        }

        protected virtual bool OnBeforeGroupSelecting(GroupBox.GroupPanel group)
        {
            if (BeforeGroupSelecting != null)
            {
                var e = new GroupBox.GroupBoxCancelEventArgs(group, _Panels.IndexOf(group), false);
                BeforeGroupSelecting(this, e);
                return !e.Cancel;
            }
            return true;
        }

        protected virtual bool OnBeforeGroupClosing(GroupBox.GroupPanel group)
        {
            if (BeforeGroupClosing != null)
            {
                var e = new GroupBox.GroupBoxCancelEventArgs(group, _Panels.IndexOf(group), false);
                BeforeGroupClosing(this, e);
                return !e.Cancel;
            }
            return true;
        }

        /// <summary>
        /// The index is taken from IndexOf at the moment of the call.
        /// </summary>
        protected virtual void OnAfterGroupDeselected(GroupBox.GroupPanel group)
        {
            if (AfterGroupDeselected != null)
                AfterGroupDeselected(this, new GroupBox.GroupBoxEventArgs(group, _Panels.IndexOf(group)));
        }

        protected virtual void OnAfterGroupSelected(GroupBox.GroupPanel group)
        {
            if (AfterGroupSelected != null)
                AfterGroupSelected(this, new GroupBox.GroupBoxEventArgs(group, _Panels.IndexOf(group)));
        }

        /// <summary>
        /// Takes the index explicitly because, by the time this runs, the page may already be gone
        /// from Groups.
        /// </summary>
        protected virtual void OnAfterGroupClosed(GroupBox.GroupPanel group, int index)
        {
            if (AfterGroupClosed != null)
                AfterGroupClosed(this, new GroupBox.GroupBoxEventArgs(group, index));
        }

        protected virtual void OnAfterSelectedIndexChanged(EventArgs e)
        {
            if (AfterSelectedIndexChanged != null)
                AfterSelectedIndexChanged(this, e);
        }

        protected virtual void OnBorderSidesChanged(EventArgs e)
        {
            if (BorderSidesChanged != null)
                BorderSidesChanged(this, e);
        }

        protected virtual void OnExpansionStateChanged(EventArgs e)
        {
            if (ExpansionStateChanged != null)
                ExpansionStateChanged(this, e);
        }
        #endregion Raising event

        #region Appearance

        /// <summary>
        /// Hidden from serialization, while Groups is marked for content serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Control.ControlCollection Controls
        {
            get { return base.Controls; }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }


        /// <summary>
        /// Setting Padding re-runs OnResize so that the strip position, its width and the collapsed
        /// size follow the new insets.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set
            {
                base.Padding = value;
                OnResize(EventArgs.Empty);
            }
        }


        #endregion Appearance
    }
}

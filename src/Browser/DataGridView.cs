namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using Basis.Windows.Forms.Commands;
    using Basis.Windows.Forms.Renderer;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;

    using Resources = Basis.Windows.Forms.Resources.Strings;

    /// <summary>
    /// Implements IDecorated so that the decorator returned by StyleManager.Decorate when the grid
    /// is created can be stored here and can repaint the control.
    /// </summary>
    public class DataGridView : UserControl, IDecorated
    {
        #region Private Fields

        /// <summary>
        /// Backing value for MultiSelect; it also decides whether a right click on a row clears the
        /// active row or keeps the current selection.
        /// </summary>
        private bool _MultiSelect;
        /// <summary>
        /// Decides whether a right click on a row also selects it. The MultiSelect setter
        /// overwrites it with its own value, but it can be set on its own afterwards.
        /// </summary>
        private bool _AutoSelect;
        private bool _ShowGroupBox;
        /// <summary>
        /// Created on first use by HeaderMenu and refilled on every right click on a column header.
        /// </summary>
        private ContextMenuStrip _HeaderMenu;
        private CaptionPanel pnlHeader;
        /// <summary>
        /// Created in ValidateGridControl together with the grid, so it is null in design mode,
        /// before the grid exists and after Dispose; Reset and OnListChanged test it for that
        /// reason.
        /// </summary>
        private DataGridCommandController _CommandController;
        /// <summary>
        /// Assigned from StyleManager.Decorate when the grid is created, or through
        /// IDecorated.Decorator; OnMultiSelectChanged refreshes it.
        /// </summary>
        private Decorator _Decorator;
        /// <summary>
        /// Holds the band list and view handler. Reset and Dispose set it to null, and LayoutHolder
        /// then creates a new empty container on the next read.
        /// </summary>
        private LayoutContainer _LayoutContainer;
        private TextBoxButton txtSearch;
        /// <summary>
        /// The object last handed to DataSource. This is not always what the grid is bound to:
        /// hierarchical and wrapped sources bind the grid to the result of GetData instead.
        /// </summary>
        private object _DataSource;
        /// <summary>
        /// Stays null in design mode and until GridControl, DefaultCommands or SetDataSource first
        /// calls ValidateGridControl.
        /// </summary>
        private UltraGrid _UltraGrid;
        private BackgroundPanel pnlBack;
        private DataGridViewStyles _GridStyle;
        private bool _RowAlternateColors;
        /// <summary>
        /// Configuration text stored by the CurrentViewStream setter; InitializeView loads it as
        /// the "&lt;Aktuell&gt;" view the next time a layout is built.
        /// </summary>
        private string _CurrentViewStream;
        private IContainer components;
        /// <summary>
        /// Defaults to true, which matches the AutoFitStyle.ExtendLastColumn that Initialize sets
        /// before OnExtendLastColumnChanged runs.
        /// </summary>
        private bool _ExtendLastColumn = true;
        /// <summary>
        /// Read back through ShowBorder; the setter turns it into 1 pixel or 0 pixels of padding on
        /// the background panel.
        /// </summary>
        private bool _ShowBorder = true;
        #endregion Private Fields
        #region Internal Properties

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal object BoundData
        {
            get
            {
                // Returns what the grid is actually bound to, which differs from DataSource for
                // hierarchical sources and for wrapped objects that are not a BindingSource.
                return GridControl.DataSource;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ColumnDefinitionList CurrentBandColumns
        {
            get
            {
                // Needs an active row: the band key is read from GridControl.ActiveRow without a
                // null check. Returns the band's original column definitions from the layout, not
                // the columns of the current view.
                return LayoutHolder.Bands[GridControl.ActiveRow.Band.Key].OriginalColumns;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ColumnDefinitionList SearchBandColumns
        {
            get
            {
                // Takes the columns of the current view for the active row's band, and falls back
                // to the key of the first layout band when no row is active, so with no bands at
                // all this read fails.
                return LayoutHolder.ViewHandler.Views.Current.Bands[CurrentBandKey ?? LayoutHolder.Bands[0].Key].Columns;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string CurrentBandKey
        {
            get
            {
                // Gives null when no row is active, which lets SearchBandColumns fall back to the
                // first band.
                if (GridControl.ActiveRow != null)
                {
                    return GridControl.ActiveRow.Band.Key;
                }
                return null;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string DataText
        {
            get
            {
                // The caption panel's text doubles as the data caption shown above the grid.
                return pnlHeader.Text;
            }

            set
            {
                pnlHeader.Text = value;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal UltraGridLayout DisplayLayout
        {
            get
            {
                return GridControl.DisplayLayout;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal int FilteredInRowCount
        {
            get
            {
                // Counts only rows that pass the current filters and are not group-by rows, so
                // grouping does not change the number.
                return GridControl.Rows.FilteredInNonGroupByRowCount;
            }
        }

        internal LayoutContainer LayoutHolder
        {
            get
            {
                // Created on demand so the property never returns null; after Reset or Dispose
                // drop the field, the next read starts with no bands and no view handler.
                if (_LayoutContainer == null)
                {
                    _LayoutContainer = new LayoutContainer();
                }
                return _LayoutContainer;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal TextBoxButton SearchBox
        {
            get
            {
                return this.txtSearch;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal UltraGrid UltraGrid
        {
            get
            {
                return GridControl;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal CaptionPanel CaptionPanel
        {
            get
            {
                return this.pnlHeader;
            }
        }

        #endregion Internal Properties

        #region Private Properties

        /// <summary>
        /// Every access runs ValidateGridControl, so reading this property outside design mode
        /// creates the inner grid on first use.
        /// </summary>
        private UltraGrid GridControl
        {
            get
            {
                // In design mode ValidateGridControl creates nothing, so this returns null there,
                // which SetDataGridStyle and SetRowAlternateColors check for.
                ValidateGridControl();
                return _UltraGrid;
            }
        }

        private ContextMenuStrip HeaderMenu
        {
            get
            {
                if (_HeaderMenu == null)
                {
                    _HeaderMenu = new ContextMenuStrip();
                    // The click handler is attached once, when the menu is created, not each time
                    // the menu is shown.
                    _HeaderMenu.ItemClicked += OnHeaderItemClicked;
                }
                return _HeaderMenu;
            }
        }

        #endregion Private Properties

        #region Public Events

        /// <summary>
        /// Raised from the grid's AfterRowActivate through OnActiveRowChanged.
        /// </summary>
        public event EventHandler ActiveRowChanged;

        /// <summary>
        /// Raised only when the selection change concerns rows; cell and column selection changes
        /// are not passed on.
        /// </summary>
        public event EventHandler AfterRowSelectionChanged;

        /// <summary>
        /// Also raised by Reset, and once for every filter row edit, because
        /// OnGridBeforeRowFilterChanged cancels the grid's own change and then calls the
        /// after-filter handler itself.
        /// </summary>
        public event EventHandler AfterFilterChanged;

        public event EventHandler AfterSortChanged;

        /// <summary>
        /// Occurs after a cell value has changed.
        /// </summary>
        public event EventHandler<DataGridCellEventArgs> CellChanged;

        /// <summary>
        /// Occurs before an invalid change in cell data is commited to the data source.
        /// </summary>
        public event EventHandler<DataGridCellErrorEventArgs> CellDataError;

        /// <summary>
        /// Raised after the grid's AfterCellUpdate, once the appearance rules of a data row have
        /// been applied again.
        /// </summary>
        public event EventHandler<DataGridCellEventArgs> CellUpdated;

        /// <summary>
        /// Handlers may set Cancel to reject the new value; it is raised only for data rows, not
        /// for filter or add rows.
        /// </summary>
        public event EventHandler<BeforeUpdateDataGridCellEventArgs> BeforeCellUpdate;

        /// <summary>
        /// Occurs before DataGridView data is loaded. 
        /// Use this event to define the layout of columns and to specify band data grouping, column merging, and to add calculated columns.
        /// </summary>
        public event EventHandler<InitializeLayoutEventArgs> InitializeLayout;

        /// <summary>
        /// Occurs after a row has been initialized
        /// </summary>
        public event EventHandler<DataGridInitializeRowEventArgs> InitializeRow;

        /// <summary>
        /// Occurs when rows and columns have populated
        /// </summary>
        public event EventHandler Populated;

        /// <summary>
        /// Raised from the grid's AfterRowCollapsed with a wrapper of the collapsed row.
        /// </summary>
        public event EventHandler<DataGridRowEventArgs> RowCollapsed;

        /// <summary>
        /// Not raised when the active cell belongs to the filter row.
        /// </summary>
        public event EventHandler<DataGridRowEventArgs> RowDoubleClick;

        /// <summary>
        /// Raised from the grid's AfterRowExpanded with a wrapper of the expanded row.
        /// </summary>
        public event EventHandler<DataGridRowEventArgs> RowExpanded;

        #endregion Public Events

        #region Public Constructors

        public DataGridView()
        {
            this.InitializeComponent();
            pnlBack.BackColor = Color.White;
            // These values are only stored here; Initialize applies them to the grid when the
            // control is created, since the inner grid does not exist at this point.
            this.ShowColumnChooser = true;
            _GridStyle = DataGridViewStyles.Default;
            _RowAlternateColors = true;
            this.ShowColumnNameInGroupCaption = true;
            _AutoSelect = false;
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Runs once from OnCreateControl outside design mode and sets the grid's fixed behaviour:
        /// filter row, OutlookGroupBy grouping, summaries, borders, selection and sizing.
        /// HideGrandTotalSummaryRow, AllowColSizingFree, HideGroupByColumns,
        /// ShowColumnNameInGroupCaption and ShowSummaryFooterCaption are read only here, so
        /// changing them after the control is created does not reach the grid.
        /// </summary>
        private void Initialize()
        {
            if (HideGrandTotalSummaryRow)
            {
                // The creation filter is installed only when the flag is set at creation time; it
                // is never removed again in this class.
                GridControl.CreationFilter = new GrandTotalSummaryRemoveUIFilter();
            }

            GridControl.UseOsThemes = DefaultableBoolean.True;
            // Filters on several columns of the first band must all match for a row to stay
            // visible.
            GridControl.DisplayLayout.Bands[0].ColumnFilters.LogicalOperator = FilterLogicalOperator.And;

            GridControl.UpdateMode = UpdateMode.OnCellChange;

            GridControl.DisplayLayout.Override.AllowColSizing = AllowColSizingFree ? AllowColSizing.Free : AllowColSizing.Synchronized;
            // This is overwritten at the end of Initialize by OnExtendLastColumnChanged, which
            // follows ExtendLastColumn.
            GridControl.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            GridControl.DisplayLayout.Override.DefaultRowHeight = 0;

            GridControl.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            GridControl.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            GridControl.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            GridControl.DisplayLayout.CaptionAppearance.TextHAlign = HAlign.Left;
            GridControl.DisplayLayout.MaxColScrollRegions = 1;
            GridControl.DisplayLayout.MaxRowScrollRegions = 1;
            GridControl.DisplayLayout.UseScrollWindow = UseScrollWindow.None;
            GridControl.DisplayLayout.UseFixedHeaders = true;
            GridControl.DisplayLayout.InterBandSpacing = 0;

            // A click puts the cell into edit mode with its text selected; SelectEditableCell does
            // the same when the grid gains focus.
            GridControl.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            GridControl.DisplayLayout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            GridControl.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            GridControl.DisplayLayout.Override.FixedHeaderIndicator = FixedHeaderIndicator.Button;
            GridControl.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            GridControl.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            GridControl.DisplayLayout.TabNavigation = TabNavigation.NextControlOnLastCell;
            GridControl.DisplayLayout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // The filter row works as typed filters: it is evaluated on every value change, the
            // operator sits in the operand cell and Contains is the default comparison.
            // OnGridBeforeRowFilterChanged then takes over building the actual conditions.
            GridControl.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            GridControl.DisplayLayout.Override.FilterEvaluationTrigger = FilterEvaluationTrigger.OnCellValueChange;
            GridControl.DisplayLayout.Override.FilterOperandStyle = FilterOperandStyle.FilterCellValue;
            GridControl.DisplayLayout.Override.FilterOperatorLocation = FilterOperatorLocation.WithOperand;
            GridControl.DisplayLayout.Override.FilterOperatorDefaultValue = FilterOperatorDefaultValue.Contains;
            GridControl.DisplayLayout.Override.FilterClearButtonLocation = FilterClearButtonLocation.RowSelector;
            GridControl.DisplayLayout.Override.SpecialRowSeparator = SpecialRowSeparator.FixedRows | SpecialRowSeparator.FilterRow;
            GridControl.DisplayLayout.Override.SpecialRowSeparatorHeight = 2;
            // Prompts come from the localized string resources.
            GridControl.DisplayLayout.Override.FilterRowPrompt = Resources.DGV_FilterPrompt;
            GridControl.DisplayLayout.Override.TemplateAddRowPrompt = Resources.DGV_AddPrompt;
            GridControl.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            // Follows ShowGroupBox; later changes go through OnShowGroupBoxChanged.
            GridControl.DisplayLayout.GroupByBox.Hidden = !ShowGroupBox;
            GridControl.DisplayLayout.GroupByBox.Prompt = Resources.DGV_GroupBy_Prompt;
            // This resource mask is replaced a few lines below by the mask built from
            // ShowColumnNameInGroupCaption.
            GridControl.DisplayLayout.Override.GroupByRowDescriptionMask = Resources.DGV_GroupByRowDescriptionMask;
            GridControl.DisplayLayout.Override.GroupByColumnsHidden = HideGroupByColumns ? DefaultableBoolean.True : DefaultableBoolean.False;
            GridControl.DisplayLayout.Override.GroupByRowPadding = 2;
            GridControl.DisplayLayout.Override.GroupByRowInitialExpansionState = GroupByRowInitialExpansionState.Expanded;
            var caption = string.Empty;

            if (ShowColumnNameInGroupCaption)
            {
                // With the caption switched on, a group row reads as the column caption, a colon
                // and then the value with its record count; without it the value and count stand
                // alone.
                caption = "[caption]: ";
            }

            GridControl.DisplayLayout.Override.GroupByRowDescriptionMask = caption + "[value] ([count] [count, Datensätze,Datensatz,Datensätze])";
            GridControl.DisplayLayout.Override.SummaryDisplayArea = SummaryDisplayAreas.GroupByRowsFooter | SummaryDisplayAreas.Bottom;
            GridControl.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCells;
            // The summary footer caption is shown only when ShowSummaryFooterCaption was true at
            // creation.
            DefaultableBoolean summaryFooterEnabled = DefaultableBoolean.False;
            if (ShowSummaryFooterCaption)
            {
                summaryFooterEnabled = DefaultableBoolean.True;
            }

            GridControl.DisplayLayout.Override.SummaryFooterCaptionVisible = summaryFooterEnabled;
            GridControl.DisplayLayout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;

            // Applies the stored style and alternate colours again so that values set in the
            // designer, where the grid does not exist, reach the grid.
            this.SetDataGridStyle(_GridStyle);
            this.SetRowAlternateColors(_RowAlternateColors);

            GridControl.DisplayLayout.Override.RowSizing = RowSizing.AutoFixed;

            // Both change handlers run here because their property setters skip them in design
            // mode; the MultiSelect one also refreshes the decorator.
            this.OnMultiSelectChanged();
            this.OnExtendLastColumnChanged();
        }

        /// <summary>
        /// All styles set 1 pixel of padding, vertically centred row text and no border around the
        /// layout; they differ only in header, row and cell borders. The default case leaves
        /// HeaderStyle as it was. In design mode there is no grid and nothing happens.
        /// </summary>
        private void SetDataGridStyle(DataGridViewStyles style)
        {
            if (GridControl == null)
            {
                return;
            }

            // WindowsVista draws two-colour borders everywhere, Plain keeps only the header
            // border, RowLinesOnly keeps row lines with a solid header, and the default uses solid
            // row and cell borders.
            switch (style)
            {
                case DataGridViewStyles.WindowsVista:
                    GridControl.Padding = new Padding(1);
                    GridControl.DisplayLayout.Override.RowAppearance.TextVAlign = VAlign.Middle;
                    GridControl.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.TwoColor;
                    GridControl.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.TwoColor;
                    GridControl.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.TwoColor;
                    GridControl.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsVista;
                    break;

                case DataGridViewStyles.Plain:
                    GridControl.Padding = new Padding(1);
                    GridControl.DisplayLayout.Override.RowAppearance.TextVAlign = VAlign.Middle;
                    GridControl.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.TwoColor;
                    GridControl.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.HeaderStyle = HeaderStyle.Default;
                    break;

                case DataGridViewStyles.RowLinesOnly:
                    GridControl.Padding = new Padding(1);
                    GridControl.DisplayLayout.Override.RowAppearance.TextVAlign = VAlign.Middle;
                    GridControl.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.Solid;
                    GridControl.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Default;
                    GridControl.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.HeaderStyle = HeaderStyle.Default;
                    break;

                default:
                    GridControl.Padding = new Padding(1);
                    GridControl.DisplayLayout.Override.RowAppearance.TextVAlign = VAlign.Middle;
                    GridControl.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
                    GridControl.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.Default;
                    GridControl.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
                    GridControl.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;
                    break;
            }
        }

        /// <summary>
        /// When value is true the alternate rows take the system info background and text colours;
        /// with false nothing is written to the grid.
        /// </summary>
        private void SetRowAlternateColors(bool value)
        {
            if (GridControl == null)
            {
                return;
            }

            if (value)
            {
                GridControl.DisplayLayout.Override.RowAlternateAppearance.BackColor = SystemColors.Info;
                GridControl.DisplayLayout.Override.RowAlternateAppearance.ForeColor = SystemColors.InfoText;
            }
        }

        /// <summary>
        /// Builds the view state for a freshly bound source: stores the bands, lets callers supply
        /// a view handler, loads the views, matches every view to the current bands, makes sure
        /// "&lt;Aktuell&gt;" exists and then applies the current view to the grid. Called from
        /// SetDataSource for flat sources and from OnGridInitializeLayout for DataSets and
        /// hierarchical sources.
        /// </summary>
        private void InitializeView(BandObjectList bands)
        {
            LayoutHolder.Bands = bands;
            // Subscribers receive the band list and may return a view handler through the event
            // arguments; OnInitializeLayout stores it in LayoutHolder.
            this.OnInitializeLayout(LayoutHolder);

            if (LayoutHolder.ViewHandler == null)
            {
                // Without a handler from the event an internal handler with id 0 is used, so the
                // code below always has a view list to work with.
                LayoutHolder.ViewHandler = new ViewHandlerInternal(0, "Internal");
            }

            if (LayoutHolder.ViewHandler != null)
            {
                // Populate loads the views before the stored "<Aktuell>" configuration and the
                // band updates are applied to them.
                LayoutHolder.ViewHandler.Populate();
                if (!string.IsNullOrEmpty(_CurrentViewStream))
                {
                    // A configuration set earlier through CurrentViewStream is loaded as the
                    // "<Aktuell>" view.
                    LayoutHolder.ViewHandler.Views.LoadExternalView("<Aktuell>", _CurrentViewStream);
                }
                if (LayoutHolder.ViewHandler.Views.Count > 0)
                {
                    foreach (var view in LayoutHolder.ViewHandler.Views)
                    {
                        // Each view's band definitions are brought in line with the bands just
                        // built, so views saved against other columns still match the new source.
                        view.Bands.Update(LayoutHolder.Bands);
                    }
                }
                // When no "<Aktuell>" view was loaded, one is created from a copy of the current
                // bands, with Identity -1 and PersistFilters on, so CurrentViewStream and
                // UpdateViews always find it later.
                if (LayoutHolder.ViewHandler.Views.Find("<Aktuell>") == null)
                {
                    var view = new ViewObject
                        {
                            EmployeeId = LayoutHolder.ViewHandler.EmployeeId,
                            PersistFilters = true,
                            Name = "<Aktuell>",
                            Identity = -1,
                            Bands = LayoutHolder.Bands.Copy()
                        };

                    LayoutHolder.ViewHandler.Views.Add(view);
                }

                // View commands are refreshed only when the default commands contain a "View"
                // entry that is a CommandButton.
                var viewMenu = DefaultCommands.Find("View") as CommandButton;
                if (viewMenu != null)
                {
                    _CommandController.RefreshViewCommands(LayoutHolder.ViewHandler.Views);
                }
            }

            if (LayoutHolder != null
                && LayoutHolder.ViewHandler != null)
            {
                // Applies the current view's columns, and with data bound also its sort and
                // filters.
                this.SetViewLayout(LayoutHolder.ViewHandler.Views.Current);
            }
        }

        /// <summary>
        /// Clears the control for a null DataSource: removes the handlers on the previous source,
        /// unbinds the grid, drops the layout and refreshes the commands. The views are not saved
        /// into "&lt;Aktuell&gt;" on this path.
        /// </summary>
        private void Reset()
        {
            if (_DataSource != null)
            {
                // DataSet and hierarchical sources also had the grid's InitializeLayout handler
                // attached, so that is removed as well.
                if (_DataSource is DataSet || _DataSource is DataGridSourceHierarchical)
                {
                    GridControl.InitializeLayout -= this.OnGridInitializeLayout;
                    if (_DataSource is DataSet)
                    {
                        (_DataSource as DataSet).Tables[0].DefaultView.ListChanged -= this.OnListChanged;
                    }
                    else if (_DataSource is DataGridSourceHierarchical)
                    {
                        DataGridSourceBase source = _DataSource as DataGridSourceHierarchical;
                        if (source != null)
                        {
                            source.ListChanged -= this.OnListChanged;
                        }
                    }
                }
                else
                {
                    // Any other source was either a DataGridSourceBase or wrapped in one; a
                    // wrapper created in SetDataSource is not held here, so this cast finds
                    // nothing for it.
                    DataGridSourceBase source = _DataSource as DataGridSourceBase;
                    if (source != null)
                    {
                        source.ListChanged -= this.OnListChanged;
                    }
                }
            }

            _DataSource = null;
            if (_UltraGrid != null)
            {
                // Only an existing grid is unbound, so this does not create a grid.
                _UltraGrid.DataSource = null;
            }

            // The next LayoutHolder read starts with an empty container, so old bands and views
            // are gone.
            _LayoutContainer = null;
            if (_CommandController != null)
            {
                _CommandController.Refresh();
            }

            // AfterFilterChanged is raised so listeners see the change to an empty grid.
            OnAfterFilterChanged();
        }

        /// <summary>
        /// Setting the same non-null source again does nothing. Before the new source replaces the
        /// old one, the old grid state is saved into "&lt;Aktuell&gt;" through UpdateViews.
        /// The handlers on the previous source are removed first, as Reset does.
        /// </summary>
        private void SetDataSource(object value)
        {
            if (_DataSource != null && _DataSource == value)
            {
                return;
            }

            // Makes sure the grid exists before its InitializeLayout event and DataSource are
            // touched.
            this.ValidateGridControl();
            GridControl.InitializeLayout -= this.OnGridInitializeLayout;
            if (_DataSource is DataSet)
            {
                (_DataSource as DataSet).Tables[0].DefaultView.ListChanged -= this.OnListChanged;
            }
            else if (_DataSource is DataGridSourceBase)
            {
                (_DataSource as DataGridSourceBase).ListChanged -= this.OnListChanged;
            }

            _DataSource = value;
            // Runs while the grid still shows the previous source, because UpdateView reads the
            // current grid bands to fill "<Aktuell>".
            UpdateViews();

            // For null the grid is unbound, bands and views are cleared and Populated is raised;
            // the public setter routes null to Reset instead.
            if (_DataSource == null)
            {
                GridControl.DataSource = _DataSource;
                if (LayoutHolder.Bands != null)
                {
                    LayoutHolder.Bands.Clear();
                }
                if (LayoutHolder.ViewHandler != null)
                {
                    LayoutHolder.ViewHandler.Views.Clear();
                }

                this.OnPopulated();
            }
            else
            {
                if (_DataSource is DataSet || _DataSource is DataGridSourceHierarchical)
                {
                    // Attached before binding, because binding makes the grid fire
                    // InitializeLayout, and OnGridInitializeLayout builds the band list from it
                    // and calls InitializeView.
                    GridControl.InitializeLayout += this.OnGridInitializeLayout;

                    GridControl.DisplayLayout.ViewStyle = ViewStyle.MultiBand;

                    if (_DataSource is DataSet)
                    {
                        // A DataSet binds as a whole with one band level per table, so a set of 3
                        // tables gives a maximum band depth of 3. Only the first table's default
                        // view reports list changes.
                        GridControl.DisplayLayout.MaxBandDepth = ((DataSet)_DataSource).Tables.Count;
                        GridControl.DataSource = _DataSource;
                        (_DataSource as DataSet).Tables[0].DefaultView.ListChanged += this.OnListChanged;
                    }
                    else if (_DataSource is DataGridSourceHierarchical)
                    {
                        GridControl.DisplayLayout.MaxBandDepth = ((DataGridSourceHierarchical)_DataSource).BandDepth;
                        // A hierarchical source gives its own band depth, and the grid is bound to
                        // the object returned by GetData.
                        GridControl.DataSource = ((DataGridSourceHierarchical)_DataSource).GetData();
                        var source = value as DataGridSourceHierarchical;
                        if (source != null)
                        {
                            source.ListChanged += this.OnListChanged;
                        }
                    }

                    // With a depth of 1 the expansion indicator is always shown; any deeper
                    // source, for example a 3-table DataSet, shows it only after a check on
                    // expand.
                    GridControl.DisplayLayout.Override.ExpansionIndicator = GridControl.DisplayLayout.MaxBandDepth == 1
                                                                                ? ShowExpansionIndicator.Always
                                                                                : ShowExpansionIndicator.CheckOnExpand;
                }
                else
                {
                    // Any other object is wrapped in a DataGridSourceObject unless it already is a
                    // DataGridSourceBase, so list changes and column discovery always go through
                    // the grid source.
                    DataGridSourceBase source = value as DataGridSourceBase ?? new DataGridSourceObject(value);
                    source.ListChanged += OnListChanged;

                    // The single band is keyed by the source's ListName and takes its columns from
                    // GetColumns; the views are built before binding, unlike the multi-band path.
                    InitializeView(new BandObjectList { new BandObject { Key = source.ListName, OriginalColumns = source.GetColumns() } });

                    GridControl.DisplayLayout.MaxBandDepth = 1;
                    GridControl.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
                    // A BindingSource is bound as it is; other sources are bound to the data their
                    // grid source returns.
                    if (value is BindingSource)
                    {
                        GridControl.DataSource = value;
                    }
                    else
                    {
                        GridControl.DataSource = source.GetData();
                    }

                    // Populated is raised here and in the null branch; the DataSet and
                    // hierarchical branch does not raise it in this method.
                    this.OnPopulated();
                }
            }

            if (LayoutHolder.ViewHandler != null)
            {
                // The current view's sort and filters are applied after binding, so they work on
                // the new rows.
                this.SetSortAndFilter(LayoutHolder.ViewHandler.Views.Current);
            }
        }

        /// <summary>
        /// Saves the grid state into the "&lt;Aktuell&gt;" view only; other views keep what they
        /// hold until they are saved themselves. Without a view handler it does nothing.
        /// </summary>
        private void UpdateViews()
        {
            if (LayoutHolder.ViewHandler == null)
            {
                return;
            }

            foreach (var view in LayoutHolder.ViewHandler.Views)
            {
                if (view.Name != "<Aktuell>")
                {
                    continue;
                }
                UpdateView(view);
            }
        }

        /// <summary>
        /// Creates the grid once outside design mode. The grid is added to pnlBack before
        /// WireEvents, so the GridControl reads inside WireEvents find it in the panel and do not
        /// create another. After Dispose sets the field to null, a later read would create a new
        /// grid.
        /// </summary>
        private void ValidateGridControl()
        {
            if (!DesignMode && !pnlBack.Controls.Contains(_UltraGrid))
            {
                pnlBack.Controls.Add(_UltraGrid = new UltraGrid());
                _UltraGrid.Dock = DockStyle.Fill;
                _UltraGrid.TabIndex = 3;
                // Brought to the front so it is docked last and fills the space left below the
                // top-docked caption panel.
                _UltraGrid.BringToFront();
                this.WireEvents();
                _CommandController = new DataGridCommandController(this);
                _Decorator = StyleManager.Decorate(this);
            }
        }

        /// <summary>
        /// Applies the band's appearance rules to one row. Bands without rules and group-by rows
        /// are left untouched.
        /// </summary>
        private void ValidateRuleBasedLayout(UltraGridRow row)
        {
            if (!LayoutHolder.Bands.Contains(row.Band.Key)
                || LayoutHolder.Bands[row.Band.Key].AppearanceRules == null
                || LayoutHolder.Bands[row.Band.Key].AppearanceRules.Count == 0)
            {
                return;
            }

            // group-by rows are not formatted
            if (row.IsGroupByRow)
            {
                return;
            }

            // Row and cell appearances are reset first, so formatting from rules that no longer
            // match disappears.
            row.Appearance.Reset();

            foreach (var cell in row.Cells)
            {
                cell.Appearance.Reset();
            }

            // Rules run in list order and each matching rule overwrites only the properties it
            // sets, so when two rules set BackColor the later one wins. Cell rules change the cell
            // named by ObjectiveCellKey, others the whole row.
            foreach (var condition in LayoutHolder.Bands[row.Band.Key].AppearanceRules)
            {
                var appearance = condition.Objective == AppearanceObjective.Cell
                                              ? row.Cells[condition.ObjectiveCellKey].Appearance
                                              : row.Appearance;
                // A rule whose criteria are not met changes nothing; a null colour or font flag
                // also leaves that property as it is.
                if (condition.MeetsCriteria(new DataGridRow(row)))
                {
                    if (condition.BackColor != null)
                    {
                        appearance.BackColor = condition.BackColor.Value;
                    }

                    if (condition.ForeColor != null)
                    {
                        appearance.ForeColor = condition.ForeColor.Value;
                    }

                    if (condition.FontBold != null)
                    {
                        appearance.FontData.Bold = condition.FontBold.Value ? DefaultableBoolean.True : DefaultableBoolean.False;
                    }

                    if (condition.StrikeThrough != null)
                    {
                        appearance.FontData.Strikeout = condition.StrikeThrough.Value
                                                                     ? DefaultableBoolean.True
                                                                     : DefaultableBoolean.False;
                    }
                }

            }
        }

        /// <summary>
        /// Attaches every grid handler once, right after ValidateGridControl creates the grid;
        /// UnWireEvents removes the same set in Dispose.
        /// </summary>
        private void WireEvents()
        {
            this.GridControl.AfterSelectChange += OnSelectChange;
            this.GridControl.AfterRowActivate += this.GridControlOnAfterRowActivate;
            this.GridControl.AfterRowExpanded += OnGridAfterRowExpanded;
            this.GridControl.AfterRowCollapsed += OnGridAfterRowCollapsed;
            this.GridControl.DoubleClickRow += OnGridDoubleClickRow;
            this.GridControl.MouseDown += OnGridMouseDown;
            this.GridControl.MouseUp += OnGridMouseUp;
            this.GridControl.MouseClick += OnGridMouseClick;
            this.GridControl.MouseDoubleClick += OnGridMouseDoubleClick;
            this.GridControl.MouseMove += OnGridMouseMove;
            this.GridControl.MouseEnter += OnGridMouseEnter;
            this.GridControl.MouseLeave += OnGridMouseLeave;
            this.GridControl.MouseHover += OnGridMouseHover;
            this.GridControl.KeyDown += OnGridKeyDown;
            this.GridControl.KeyUp += OnGridKeyUp;
            this.GridControl.KeyPress += OnGridKeyPress;
            this.GridControl.AfterSortChange += OnGridAfterSortChange;
            this.GridControl.AfterRowFilterChanged += OnGridAfterRowFilterChanged;
            this.GridControl.BeforeRowFilterChanged += OnGridBeforeRowFilterChanged;
            this.GridControl.CellChange += OnCellChange;
            this.GridControl.InitializeRow += OnGridInitializeRow;
            this.GridControl.CellDataError += OnGridCellDataError;
            this.GridControl.AfterCellUpdate += OnGridAfterCellUpdate;
            this.GridControl.GotFocus += this.OnGridControlGotFocus;
            this.GridControl.BeforeCellUpdate += OnGridBeforeCellUpdate;
            this.GridControl.AfterCellActivate += OnGridControl_AfterCellActivate;
            this.GridControl.AfterColPosChanged += OnGridControl_AfterColPosChanged;
        }

        /// <summary>
        /// When a column header is moved, the new visible position is copied to the column with the
        /// same key in every band that has one, so all band levels keep the same column order.
        /// Swaps and resizes are only written to the trace output.
        /// </summary>
        private void OnGridControl_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            if (e.PosChanged == PosChanged.Moved)
            {
                Trace.WriteLine("Following are the new positions of the columns:");
                foreach (var header in e.ColumnHeaders)
                {
                    foreach (var band in GridControl.DisplayLayout.Bands)
                    {
                        // Only bands that have a column with this key follow the move.
                        if (!band.Columns.Exists(header.Column.Key))
                        {
                            continue;
                        }

                        var columnHeader = band.Columns[header.Column.Key].Header;
                        // Only the VisiblePosition of the column header changes here.
                        columnHeader.VisiblePosition = header.VisiblePosition;
                    }

                    Trace.WriteLine("    " + header.Column.Key + " is moved to the new visible index of " + header.VisiblePosition);
                }
            }
            else if (PosChanged.Swapped == e.PosChanged)
            {
                // The swap message reads the first two entries of the header list.
                Trace.WriteLine(e.ColumnHeaders[0].Column.Key + " and " + e.ColumnHeaders[1].Column.Key + " columns have been swapped.");
            }
            else if (PosChanged.Sized == e.PosChanged)
            {
                Trace.WriteLine(e.ColumnHeaders[0].Column.Key + " has been resized to the new width of " + e.ColumnHeaders[0].Column.Width);
            }
        }

        /// <summary>
        /// Also removes the InitializeLayout handler, which SetDataSource attaches for DataSets and
        /// hierarchical sources rather than WireEvents.
        /// </summary>
        private void UnWireEvents()
        {
            this.GridControl.AfterSelectChange -= OnSelectChange;
            this.GridControl.AfterRowActivate -= this.GridControlOnAfterRowActivate;
            this.GridControl.AfterRowExpanded -= OnGridAfterRowExpanded;
            this.GridControl.AfterRowCollapsed -= OnGridAfterRowCollapsed;
            this.GridControl.DoubleClickRow -= OnGridDoubleClickRow;
            this.GridControl.MouseDown -= OnGridMouseDown;
            this.GridControl.MouseUp -= OnGridMouseUp;
            this.GridControl.MouseClick -= OnGridMouseClick;
            this.GridControl.MouseDoubleClick -= OnGridMouseDoubleClick;
            this.GridControl.MouseMove -= OnGridMouseMove;
            this.GridControl.MouseEnter -= OnGridMouseEnter;
            this.GridControl.MouseLeave -= OnGridMouseLeave;
            this.GridControl.MouseHover -= OnGridMouseHover;
            this.GridControl.KeyDown -= OnGridKeyDown;
            this.GridControl.KeyUp -= OnGridKeyUp;
            this.GridControl.KeyPress -= OnGridKeyPress;
            this.GridControl.AfterSortChange -= OnGridAfterSortChange;
            this.GridControl.AfterRowFilterChanged -= OnGridAfterRowFilterChanged;
            this.GridControl.BeforeRowFilterChanged -= OnGridBeforeRowFilterChanged;
            this.GridControl.CellChange -= OnCellChange;
            this.GridControl.InitializeRow -= OnGridInitializeRow;
            this.GridControl.CellDataError -= OnGridCellDataError;
            this.GridControl.AfterCellUpdate -= OnGridAfterCellUpdate;
            this.GridControl.GotFocus -= this.OnGridControlGotFocus;
            this.GridControl.BeforeCellUpdate -= OnGridBeforeCellUpdate;
            this.GridControl.AfterCellActivate -= OnGridControl_AfterCellActivate;
            this.GridControl.InitializeLayout -= OnGridInitializeLayout;
            this.GridControl.AfterColPosChanged -= OnGridControl_AfterColPosChanged;
        }

        private void GridControlOnAfterRowActivate(object sender, EventArgs eventArgs)
        {
            // Every activation, including one made through the ActiveRow setter, raises
            // ActiveRowChanged.
            OnActiveRowChanged();
        }

        #endregion Private Methods

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataGridCell ActiveCell
        {
            // Each read returns a new wrapper around the grid's active cell, or null when none is
            // active.
            get
            {
                if (GridControl.ActiveCell != null)
                {
                    return new DataGridCell(GridControl.ActiveCell);
                }

                return null;
            }

            set
            {
                // Setting the cell that is already active changes nothing.
                if (GridControl.ActiveCell == value.GridCell)
                {
                    return;
                }

                // The new cell becomes active and then the only selected cell.
                GridControl.ActiveCell = value.GridCell;
                GridControl.ActiveCell.Selected = true;
                GridControl.Selected.Cells.Clear();
                GridControl.Selected.Cells.Add(GridControl.ActiveCell);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataGridRow ActiveRow
        {
            get
            {
                if (GridControl.ActiveRow != null)
                {
                    return new DataGridRow(GridControl.ActiveRow);
                }

                return null;
            }

            set
            {
                // Null clears the active row and leaves the selection as it is.
                if (value == null)
                {
                    GridControl.ActiveRow = null;
                    return;
                }

                if (GridControl.ActiveRow == value.GridRow)
                {
                    return;
                }

                GridControl.ActiveRow = value.GridRow;

                // Without MultiSelect the selection is left alone; with it, the new active row
                // becomes the only selected row.
                if (!MultiSelect)
                {
                    return;
                }

                GridControl.ActiveRow.Selected = true;
                GridControl.Selected.Rows.Clear();
                GridControl.Selected.Rows.Add(GridControl.ActiveRow);
            }
        }

        [DefaultValue(null)]
        public string AlphanumericSearchColumn { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // In design mode reading returns null and the grid is not touched.
                if (!DesignMode)
                {
                    return GridControl.ContextMenuStrip;
                }

                return null;
            }

            set
            {
                // The menu lives on the inner grid; OnGridMouseDown swaps it for the header menu
                // while that menu is open.
                GridControl.ContextMenuStrip = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object DataSource
        {
            get
            {
                return _DataSource;
            }

            set
            {
                // Null goes to Reset; any other value goes to SetDataSource, which ignores the
                // same instance given again.
                if (value == null)
                {
                    Reset();
                    return;
                }

                SetDataSource(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CommandCollection DefaultCommands
        {
            get
            {
                // Makes sure the grid and the command controller exist before their commands are
                // read.
                this.ValidateGridControl();
                return _CommandController.Commands;
            }
        }

        [DefaultValue(true)]
        public bool ExtendLastColumn
        {
            get
            {
                return _ExtendLastColumn;
            }

            set
            {
                // Unchanged values return early, and in design mode the new value is only stored;
                // Initialize applies it at creation.
                if (_ExtendLastColumn == value)
                {
                    return;
                }

                _ExtendLastColumn = value;
                if (!this.DesignMode)
                {
                    OnExtendLastColumnChanged();
                }
            }
        }

        public bool AutoSelect
        {
            get
            {
                return _AutoSelect;
            }

            set
            {
                // Setting AutoSelect changes only how right clicks select rows; no grid property
                // is touched.
                if (_AutoSelect == value)
                {
                    return;
                }

                _AutoSelect = value;
            }
        }

        [DefaultValue(false)]
        public bool MultiSelect
        {
            get
            {
                return _MultiSelect;
            }

            set
            {
                if (_MultiSelect == value)
                {
                    return;
                }

                _MultiSelect = value;
                // MultiSelect also sets AutoSelect to the same value, so right-clicked rows are
                // selected whenever multi-selection is on.
                _AutoSelect = _MultiSelect;

                if (!this.DesignMode)
                {
                    // The grid is changed only outside design mode; Initialize calls
                    // OnMultiSelectChanged again when the control is created.
                    OnMultiSelectChanged();
                }
            }
        }
        /// <summary>
        /// When true, SetSortAndFilter clears filter row cells that already hold text and replaces
        /// them with the view's filters; ResetViewConfig sets it for the length of one
        /// SetViewLayout call.
        /// </summary>
        public bool FilterReset { get; set; }

        [DefaultValue(false)]
        public bool ShowGroupBox
        {
            get
            {
                return _ShowGroupBox;
            }

            set
            {
                if (_ShowGroupBox == value)
                {
                    return;
                }

                _ShowGroupBox = value;
                if (!this.DesignMode)
                {
                    // Outside design mode the group-by box is shown or hidden at once; in design
                    // mode Initialize applies the value later.
                    OnShowGroupBoxChanged();
                }
            }
        }

        /// <summary>
        /// When false, right clicks on column headers do not open the column menu.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowColumnChooser { get; set; }

        [DefaultValue(null)]
        public string NumericSearchColumn { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataGridRowList Rows => new DataGridRowList(GridControl.Rows);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataGridSelectedRowsList SelectedRows => new DataGridSelectedRowsList(GridControl.Selected.Rows);

        [DefaultValue(true)]
        public bool ShowBorder
        {
            get
            {
                return _ShowBorder;
            }

            set
            {
                _ShowBorder = value;
                // True gives the background panel 1 pixel of padding, false none.
                this.pnlBack.OverridePadding = value ? new Padding(1) : new Padding(0);
            }
        }

        [DefaultValue(true)]
        public bool ShowCaption
        {
            get
            {
                // The caption panel holds both the caption text and the search box, so hiding it
                // hides both.
                return this.pnlHeader.Visible;
            }

            set
            {
                this.pnlHeader.Visible = value;
            }
        }

        [DefaultValue(DataGridViewStyles.Default)]
        public DataGridViewStyles DataGridStyle
        {
            get
            {
                return _GridStyle;
            }

            set
            {
                _GridStyle = value;
                // The style is applied at once; before the grid exists outside design mode, this
                // call creates it through GridControl.
                this.SetDataGridStyle(_GridStyle);
            }
        }

        [DefaultValue(true)]
        public bool RowAlternateColors
        {
            get
            {
                return _RowAlternateColors;
            }

            set
            {
                _RowAlternateColors = value;
                // Applied at once; setting false leaves colours already written to the grid in
                // place.
                this.SetRowAlternateColors(value);
            }
        }

        #endregion Public Properties

        #region Public Methods

        [DefaultValue(true)]
        public bool ShowColumnNameInGroupCaption { get; set; }

        [DefaultValue(false)]
        public bool HideGrandTotalSummaryRow { get; set; }

        [DefaultValue(false)]
        public bool ShowSummaryFooterCaption { get; set; }

        [DefaultValue(false)]
        public bool HideGroupByColumns { get; set; }

        [DefaultValue(false)]
        public bool AllowColSizingFree { get; set; }

        /// <summary>
        /// Hides Control.Focus: raises the control's own GotFocus first, then focuses the inner
        /// grid and makes it the active control, which also runs OnGridControlGotFocus.
        /// </summary>
        public new void Focus()
        {
            base.OnGotFocus(EventArgs.Empty);
            GridControl.Focus();
            this.ActiveControl = this.GridControl;
        }

        public void RefreshBindings()
        {
            // Rebinds the grid to its current source and then refreshes the commands, which needs
            // the command controller to exist.
            GridControl.DataBind();
            _CommandController.Refresh();
        }

        /// <summary>
        /// Applies the appearance rules again to each row in the grid's Rows collection.
        /// </summary>
        public void RefreshAppearanceRules()
        {
            foreach (UltraGridRow row in GridControl.Rows)
            {
                this.ValidateRuleBasedLayout(row);
            }
        }

        public void RefreshAppearanceRules(DataGridRow row)
        {
            // A null row or a row that is not in the grid's Rows collection is ignored.
            if (row != null && GridControl.Rows.Contains(row.GridRow))
            {
                this.ValidateRuleBasedLayout(row.GridRow);
            }
        }

        public void RefreshList()
        {
            // Refreshing with FireInitializeRow raises InitializeRow for the rows, and
            // OnGridInitializeRow then reapplies the appearance rules.
            GridControl.Rows.Refresh(RefreshRow.FireInitializeRow);
        }

        public void RefreshSort()
        {
            // Only the first band's sort is refreshed.
            GridControl.DisplayLayout.Bands[0].SortedColumns.RefreshSort(true);
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Resets the grid to the layout's original bands while keeping the current view itself
        /// unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal void ResetViewConfig()
        {
            // The current view is copied, and the copy's bands are replaced by the original band
            // definitions.
            ViewObject current = LayoutHolder.ViewHandler.Views.Current.Copy();
            bool previousFilterReset = FilterReset;
            current.Bands.Clear();
            current.Bands.Merge(LayoutHolder.Bands);
            // FilterReset is forced on so SetSortAndFilter clears every filter row cell, then the
            // caller's value is restored.
            FilterReset = true;
            this.SetViewLayout(current);
            FilterReset = previousFilterReset;
        }

        /// <summary>
        /// Applies a view's band and column settings to the grid. Bands the grid does not show are
        /// looked up in or added to BandsSerializer, so settings for bands that appear later are
        /// kept. Sort and filters follow only when data is bound.
        /// </summary>
        internal void SetViewLayout(ViewObject view)
        {
            foreach (var band in view.Bands)
            {
                UltraGridBand gridBand;
                if (GridControl.DisplayLayout.Bands.Exists(band.Key))
                {
                    gridBand = GridControl.DisplayLayout.Bands[band.Key];
                }
                else if (GridControl.DisplayLayout.BandsSerializer.Exists(band.Key))
                {
                    gridBand = GridControl.DisplayLayout.BandsSerializer[band.Key];
                }
                else
                {
                    gridBand = new UltraGridBand(band.Key, 0);
                    GridControl.DisplayLayout.BandsSerializer.Add(gridBand);
                }

                // Header visibility, the filter row and a fixed add row on top all come from the
                // view's band settings; the band's summaries are cleared.
                gridBand.ColHeadersVisible = band.ShowColumnHeaders;
                gridBand.Override.AllowRowFiltering = band.ShowFilterRow ? DefaultableBoolean.True : DefaultableBoolean.False;
                gridBand.Override.AllowAddNew = band.ShowTemplateAddRow ? AllowAddNew.FixedAddRowOnTop : AllowAddNew.No;
                gridBand.Summaries.Clear();

                ColumnDefinitionList columns = band.Columns;
                // The view's own column list is sorted in place by DisplayIndex, so columns are
                // styled in display order.
                columns.Sort(SortColumns.DisplayIndex);
                foreach (var column in columns)
                {
                    // Columns the grid band lacks are added with the view's key and text before
                    // their style is set.
                    var ultraBandColumn = gridBand.Columns.Exists(column.Key)
                                              ? gridBand.Columns[column.Key]
                                              : gridBand.Columns.Add(column.Key, column.Text);

                    column.SetStyle(ultraBandColumn);
                }
            }

            if (GridControl.DataSource != null)
            {
                // Without a bound source the filter row has no cells to fill, so sort and filters
                // wait until SetDataSource calls SetSortAndFilter.
                this.SetSortAndFilter(view);
            }
        }

        /// <summary>
        /// Replaces the grid's sort with the view's, fills empty filter row cells from the view and
        /// then applies the filters. Bands are found the same way as in SetViewLayout.
        /// </summary>
        internal void SetSortAndFilter(ViewObject view)
        {
            foreach (var band in view.Bands)
            {
                UltraGridBand gridBand;
                if (GridControl.DisplayLayout.Bands.Exists(band.Key))
                {
                    gridBand = GridControl.DisplayLayout.Bands[band.Key];
                }
                else if (GridControl.DisplayLayout.BandsSerializer.Exists(band.Key))
                {
                    gridBand = GridControl.DisplayLayout.BandsSerializer[band.Key];
                }
                else
                {
                    gridBand = new UltraGridBand(band.Key, 0);
                    GridControl.DisplayLayout.BandsSerializer.Add(gridBand);
                }

                // The view's sort replaces the grid's and is added in the view's sort order.
                gridBand.Columns.ToList().ForEach(c => c.SortIndicator = SortIndicator.None);
                // Columns are visited in SortIndex order, so a column with index 1 is added to
                // SortedColumns before one with index 2.
                foreach (var column in band.Columns.OrderBy(c => c.SortIndex))
                {
                    if (!column.Sortable)
                    {
                        // On this branch Sortable is false, so the indicator is always set to
                        // Disabled.
                        gridBand.Columns[column.Key].SortIndicator = column.Sortable
                                                                         ? SortIndicator.None
                                                                         : SortIndicator.Disabled;
                    }
                    else if (column.SortOrder != System.Windows.Forms.SortOrder.None)
                    {
                        // Sortable columns with a sort order are added as descending or ascending,
                        // with their grouping flag.
                        gridBand.SortedColumns.Add(
                            column.Key, column.SortOrder == System.Windows.Forms.SortOrder.Descending, column.Grouping);
                    }

                    // A filter row cell is overwritten only when it is empty or FilterReset is
                    // set, so text the user has typed survives a view change.
                    if (GridControl.Rows.FilterRow.Cells.Exists(column.Key) &&
                        (GridControl.Rows.FilterRow.Cells[column.Key].Value == null || string.IsNullOrEmpty(GridControl.Rows.FilterRow.Cells[column.Key].Value.ToString()) || FilterReset))
                    {
                        GridControl.Rows.FilterRow.Cells[column.Key].Value = null;

                        // The view's filter is written only when the view persists filters;
                        // otherwise the cell is left empty.
                        if (!string.IsNullOrEmpty(column.Filter) && view.PersistFilters)
                        {
                            GridControl.Rows.FilterRow.Cells[column.Key].Value = column.Filter;
                        }
                    }
                }

                // Grouping columns are passed to SortedColumns once more, in SortIndex order,
                // after the filter cells are set.
                band.Columns.Where(c => c.Grouping).OrderBy(c => c.SortIndex).ToList().ForEach(c => gridBand.SortedColumns.Add(c.Key, c.SortOrder == System.Windows.Forms.SortOrder.Descending, c.Grouping));
            }

            // The filters are applied once for all bands, then the commands are refreshed.
            GridControl.Rows.FilterRow.ApplyFilters();
            _CommandController.Refresh();
        }

        /// <summary>
        /// Copies the grid's current column styles, sort order and filters back into the view.
        /// Columns that the view does not know yet are added. Nothing is persisted here: saving a
        /// view persists it.
        /// </summary>
        internal void UpdateView(ViewObject view)
        {
            foreach (var band in view.Bands)
            {
                foreach (UltraGridColumn column in GridControl.DisplayLayout.Bands[band.Key].Columns)
                {
                    if (!band.Columns.ContainsKey(column.Key))
                    {
                        band.Columns.Add(new ColumnDefinitionObject(column.Key));
                    }

                    // Each column's style is read from the grid, and its sort and filter are
                    // cleared so only what the grid holds now is kept.
                    band.Columns[column.Key].GetStyle(column);

                    band.Columns[column.Key].SortOrder = System.Windows.Forms.SortOrder.None;
                    band.Columns[column.Key].SortIndex = 0;
                    band.Columns[column.Key].Filter = null;

                    // Several conditions are joined with a semicolon; for example ">1" and "<9" on
                    // one column become ">1;<9". Conditions without a compare value add no text.
                    if (GridControl.DisplayLayout.Bands[band.Key].ColumnFilters[column].FilterConditions.Count > 1)
                    {
                        var conditions = string.Empty;

                        foreach (
                            FilterCondition condition in
                                GridControl.DisplayLayout.Bands[band.Key].ColumnFilters[column].FilterConditions)
                        {
                            if (!string.IsNullOrEmpty(conditions))
                            {
                                if (GridControl.DisplayLayout.Bands[band.Key].ColumnFilters[column].LogicalOperator ==
                                    FilterLogicalOperator.Or ||
                                    GridControl.DisplayLayout.Bands[band.Key].ColumnFilters[column].LogicalOperator ==
                                    FilterLogicalOperator.And)
                                {
                                    conditions += ";";
                                }
                            }

                            if (condition.CompareValue != null)
                            {
                                conditions += this.ConvertFilterComparisionOperator(condition);
                            }
                        }

                        band.Columns[column.Key].Filter = conditions;
                    }
                    else
                    {
                        // With one condition only the first one that has a compare value is
                        // converted.
                        foreach (FilterCondition condition in GridControl.DisplayLayout.Bands[band.Key].ColumnFilters[column].FilterConditions)
                        {
                            if (condition.CompareValue == null)
                            {
                                continue;
                            }

                            band.Columns[column.Key].Filter = this.ConvertFilterComparisionOperator(condition);
                            break;
                        }
                    }

                    // The text typed in the filter row is kept as it is, since the type dealers
                    // read it back when the view is applied.
                    if (this.FilterObersteEbene(band.Key) && GridControl.Rows.FilterRow.Cells.Exists(column.Key)
                        && !string.IsNullOrEmpty(GridControl.Rows.FilterRow.Cells[column.Key].Text))
                    {
                        band.Columns[column.Key].Filter = GridControl.Rows.FilterRow.Cells[column.Key].Text;
                    }
                }

                // Sort indexes start at 1 in the grid's sort order: sorted by A ascending then B
                // descending gives A index 1 Ascending and B index 2 Descending.
                int sortIndex = 0;
                foreach (UltraGridColumn column in GridControl.DisplayLayout.Bands[band.Key].SortedColumns)
                {
                    if (column.SortIndicator != SortIndicator.None && column.SortIndicator != SortIndicator.Disabled)
                    {
                        sortIndex++;
                        band.Columns[column.Key].SortIndex = sortIndex;
                        band.Columns[column.Key].SortOrder = (column.SortIndicator == SortIndicator.Descending
                                                                  ? System.Windows.Forms.SortOrder.Descending
                                                                  : System.Windows.Forms.SortOrder.Ascending);
                    }
                    else
                    {
                        // Columns in SortedColumns with no or a disabled indicator keep SortOrder
                        // None.
                        band.Columns[column.Key].SortOrder = System.Windows.Forms.SortOrder.None;
                    }
                }
            }
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Turns one grid filter condition into filter text by putting an operator before or after
        /// the value. Examples: GreaterThan 5 gives "&gt;5", NotEquals 5 gives "&lt;&gt;=5",
        /// StartsWith abc gives "abc*", DoesNotStartWith abc gives "&lt;&gt;abc*", EndsWith abc
        /// gives "*abc", DoesNotEndWith abc gives "&lt;&gt;*abc".
        /// </summary>
        private string ConvertFilterComparisionOperator(FilterCondition condition)
        {
            var filterString = string.Empty;
            bool prepend = true;
            bool isDate = false;
            // A column counts as a date when its type is DateTime, its type name contains DateTime
            // (as a nullable DateTime does) or the condition is a FilterConditionDate.
            if (condition.Column.DataType.Name == "DateTime" || condition.Column.DataType.UnderlyingSystemType.ToString().Contains("DateTime") || condition.GetType() == typeof(FilterConditionDate))
            {
                isDate = true;
            }

            // Needs a non-null compare value; both callers skip conditions without one.
            string value = condition.CompareValue.ToString();

            switch (condition.ComparisionOperator)
            {
                case FilterComparisionOperator.DoesNotContain:
                    filterString = "<>";
                    break;
                case FilterComparisionOperator.Equals:
                    // For dates Equals gives the plain value with no operator.
                    if (!isDate)
                    {
                        filterString = "=";
                    }
                    break;
                case FilterComparisionOperator.NotEquals:
                    filterString = "<>";
                    // For dates NotEquals gives "<>" before the value, without the extra "=".
                    if (!isDate)
                    {
                        value = "=" + value;
                    }

                    break;
                case FilterComparisionOperator.GreaterThan:
                    filterString = ">";
                    break;
                case FilterComparisionOperator.GreaterThanOrEqualTo:
                    filterString = ">=";
                    break;
                case FilterComparisionOperator.LessThan:
                    filterString = "<";
                    break;
                case FilterComparisionOperator.LessThanOrEqualTo:
                    filterString = "<=";
                    break;
                case FilterComparisionOperator.StartsWith:
                    // StartsWith is the only case that puts its operator after the value.
                    filterString = "*";
                    prepend = false;
                    break;
                case FilterComparisionOperator.DoesNotStartWith:
                    filterString = "<>";
                    value += "*";
                    break;
                case FilterComparisionOperator.EndsWith:
                    filterString = "*";
                    break;
                case FilterComparisionOperator.DoesNotEndWith:
                    filterString = "<>";
                    value = "*" + value;
                    break;
            }

            if (!string.IsNullOrEmpty(filterString))
            {
                if (prepend)
                {
                    // The operator is not added twice: a value that already starts with ">" under
                    // GreaterThan stays as it is.
                    if (!value.StartsWith(filterString))
                    {
                        value = filterString + value;
                    }
                }
                else
                {
                    if (!value.EndsWith(filterString))
                    {
                        value = value + filterString;
                    }
                }
            }

            // Operators not listed, such as Contains, give the value text unchanged.
            return value;
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// The grid is configured only at run time, once the control's handle is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (this.DesignMode)
            {
                return;
            }

            this.Initialize();
        }

        protected virtual void OnPopulated()
        {
            // Populated is raised by SetDataSource for a null source and for flat sources.
            if (Populated != null)
            {
                Populated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///     Occurs when row or cell selection changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.AfterSelectChange" /> event. </param>
        private void OnSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Only row selection changes raise AfterRowSelectionChanged.
            if (e.Type == typeof(UltraGridRow))
            {
                if (AfterRowSelectionChanged != null)
                {
                    AfterRowSelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Fires the ActiveRowChanged event.
        /// </summary>
        protected virtual void OnActiveRowChanged()
        {
            if (this.ActiveRowChanged != null)
            {
                this.ActiveRowChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires the AfterFilterChanged event.
        /// </summary>
        protected virtual void OnAfterFilterChanged()
        {
            if (this.AfterFilterChanged != null)
            {
                this.AfterFilterChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires the AfterSortChanged event.
        /// </summary>
        protected virtual void OnAfterSortChanged()
        {
            if (this.AfterSortChanged != null)
            {
                this.AfterSortChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Looks to see whether we should reset our the grid's AutoFitStyle property based on changes to the value of the DataGridView.ExtendLastColumn property.
        /// </summary>
        protected void OnExtendLastColumnChanged()
        {
            GridControl.DisplayLayout.AutoFitStyle = _ExtendLastColumn ? AutoFitStyle.ExtendLastColumn : AutoFitStyle.None;
        }

        /// <summary>
        /// Looks to see whether we should reset our the grid's SelectTypeRow property based on changes to the value of the DataGridView.MultiSelect property.
        /// </summary>
        protected void OnMultiSelectChanged()
        {
            GridControl.DisplayLayout.Override.SelectTypeRow = MultiSelect ? SelectType.Extended : SelectType.None;
            // The GridControl read on the line before creates the grid and with it _Decorator, so
            // the decorator is set here outside design mode.
            _Decorator.Refresh();
        }

        /// <summary>
        /// Looks to see whether we should reset our the grid's GroupBoxHidden property based on changes to the value of the DataGridView.ShowGroupBox property.
        /// </summary>
        protected void OnShowGroupBoxChanged()
        {
            GridControl.DisplayLayout.GroupByBox.Hidden = !ShowGroupBox;
        }

        /// <summary>
        /// The grid state is saved into "&lt;Aktuell&gt;" before the handle goes, so a later
        /// CurrentViewStream read still has the last layout.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            UpdateViews();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Fires the CellUpdated event.
        /// </summary>
        /// <param name="cell"></param>
        protected virtual void OnCellUpdated(DataGridCell cell)
        {
            if (CellUpdated != null)
            {
                CellUpdated(this, new DataGridCellEventArgs(cell));
            }
        }

        /// <summary>
        /// Returns the Cancel flag set by handlers; with no handlers the update is allowed.
        /// </summary>
        protected virtual bool OnBeforeCellUpdated(DataGridCell cell, object newValue)
        {
            if (BeforeCellUpdate != null)
            {
                var e = new BeforeUpdateDataGridCellEventArgs(cell, newValue);
                BeforeCellUpdate(this, e);
                return e.Cancel;
            }

            return false;
        }

        /// <summary>
        /// Fires the CellChanged event.
        /// </summary>
        /// <param name="cell"></param>
        protected virtual void OnCellValueChanged(DataGridCell cell)
        {
            if (CellChanged != null)
            {
                CellChanged(this, new DataGridCellEventArgs(cell));
            }
        }

        protected virtual void OnRowCollapsed(DataGridRow row)
        {
            if (RowCollapsed != null)
            {
                RowCollapsed(this, new DataGridRowEventArgs(row));
            }
        }

        protected virtual void OnRowExpanded(DataGridRow row)
        {
            if (RowExpanded != null)
            {
                RowExpanded(this, new DataGridRowEventArgs(row));
            }
        }

        protected virtual void OnDoubleClickRow(DataGridRow row)
        {
            if (RowDoubleClick != null)
            {
                RowDoubleClick(this, new DataGridRowEventArgs(row));
            }
        }

        /// <summary>
        /// Return pressed while the search box has focus is marked handled, so it does not reach
        /// the grid as an edit key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return && this.txtSearch.Focused)
            {
                e.Handled = true;
            }
        }
        #endregion Protected Methods

        #region Private Eventhandler

        private void OnGridControl_AfterCellActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With an active row outside the filter row, its first editable cell is put into edit
        /// mode. Otherwise, when the first band shows an add row, a new row is added and the add
        /// row's first editable cell is edited.
        /// </summary>
        private void OnGridControlGotFocus(object sender, EventArgs e)
        {
            if (GridControl.ActiveRow != null && !GridControl.ActiveRow.IsFilterRow)
            {
                this.SelectEditableCell(GridControl.ActiveRow);
            }
            else
            {
                if (GridControl.DisplayLayout.Bands[0].Override.AllowAddNew != AllowAddNew.No
                    && GridControl.DisplayLayout.Bands[0].Override.AllowAddNew != AllowAddNew.Default)
                {
                    GridControl.DisplayLayout.Bands[0].AddNew();
                    this.SelectEditableCell(GridControl.Rows.TemplateAddRow);
                }
            }
        }

        /// <summary>
        /// Only the first cell that can enter edit mode is tried: it is activated and put into edit
        /// mode with its text selected, and the loop stops there whether or not edit mode was
        /// reached.
        /// </summary>
        private void SelectEditableCell(UltraGridRow row)
        {
            if (row.Cells != null)
            {
                foreach (UltraGridCell cell in row.Cells)
                {
                    if (cell.CanEnterEditMode)
                    {
                        if (!cell.Activated)
                        {
                            cell.Activate();
                        }

                        if (GridControl.PerformAction(UltraGridAction.EnterEditMode))
                        {
                            if (cell.EditorResolved.IsInEditMode)
                            {
                                cell.SelectAll();
                                return;
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the grid's CellChange event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.CellChange" /> event. </param>
        private void OnCellChange(object sender, CellEventArgs e)
        {
            // Changes in filter, group-by or other non-data rows are not passed on.
            if (!e.Cell.Row.IsDataRow)
            {
                return;
            }

            if (!e.Cell.Row.IsAddRow)
            {
                // For existing data rows a boolean cell change is committed to the source at once
                // with UpdateData; add rows are left uncommitted.
                if (e.Cell.Column.DataType == typeof(bool))
                {
                    GridControl.UpdateData();
                }
            }

            this.OnCellValueChanged(new DataGridCell(e.Cell));
        }

        private void OnGridAfterCellUpdate(object sender, CellEventArgs e)
        {
            // Appearance rules are applied again for data rows before CellUpdated is raised.
            if (e.Cell.Row.IsDataRow)
            {
                this.ValidateRuleBasedLayout(e.Cell.Row);
            }

            this.OnCellUpdated(new DataGridCell(e.Cell));
        }

        private void OnGridBeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Row.IsDataRow)
            {
                // The grid update is cancelled when a BeforeCellUpdate handler sets Cancel.
                e.Cancel = this.OnBeforeCellUpdated(new DataGridCell(e.Cell), e.NewValue);
            }
        }

        /// <summary>
        /// Handles the grid's RowCollapsed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.AfterRowCollapsed" /> event. </param>
        private void OnGridAfterRowCollapsed(object sender, RowEventArgs e)
        {
            this.OnRowCollapsed(new DataGridRow(e.Row));
        }

        /// <summary>
        /// Handles the grid's RowExpanded event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.AfterRowExpanded" /> event. </param>
        private void OnGridAfterRowExpanded(object sender, RowEventArgs e)
        {
            this.OnRowExpanded(new DataGridRow(e.Row));
        }

        /// <summary>
        /// Handles the grid's AfterRowFilterChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.AfterRowFilterChanged" /> event. </param>
        private void OnGridAfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            OnAfterFilterChanged();
        }

        private void OnGridAfterSortChange(object sender, BandEventArgs e)
        {
            this.OnAfterSortChanged();
        }

        /// <summary>
        /// Takes over filtering from the grid: for the top band the conditions are cleared and
        /// rebuilt from the filter row text by the column's type dealer; deeper bands are left
        /// alone. The grid's own change is always cancelled and AfterFilterChanged is raised
        /// through the after-filter handler.
        /// </summary>
        private void OnGridBeforeRowFilterChanged(object sender, BeforeRowFilterChangedEventArgs e)
        {
            if (e.NewColumnFilter != null)
            {
                var column = e.NewColumnFilter.Column;
                var band = column.Band;

                if (!this.FilterObersteEbene(band.Key))
                {
                    return;
                }

                var filterText = GridControl.Rows.FilterRow.Cells[column].Text;
                // The grid's conditions for the column are dropped before the type dealer writes
                // new ones from the typed text.
                band.ColumnFilters[column.Key].FilterConditions.Clear();

                if (LayoutHolder.Bands.Contains(band.Key))
                {
                    LayoutHolder.Bands[band.Key].OriginalColumns[column.Key].ColumnTypeDealer.GenerateFilterCondition(filterText, band);
                }
            }

            e.Cancel = true;
            OnGridAfterRowFilterChanged(sender, new AfterRowFilterChangedEventArgs(e.NewColumnFilter.Column, e.NewColumnFilter));
        }

        /// <summary>
        /// Returns false only when the source has more than one band level and the key is not that
        /// of the first layout band; for example with depth 2, first band "A" and key "B" it
        /// returns false, while any key gives true for a single-band source.
        /// </summary>
        private bool FilterObersteEbene(string bandkey)
        {
            var saveFilter = true;

            if (GridControl.DisplayLayout.MaxBandDepth > 1 &&
                this.LayoutHolder.Bands[0].Key != bandkey)
            {
                saveFilter = false;
            }

            return saveFilter;
        }

        private void OnGridCellDataError(object sender, CellDataErrorEventArgs e)
        {
            // With no subscribers the grid handles the error itself.
            if (CellDataError == null)
            {
                return;
            }

            // The wrapper is built from the active cell, and the handler's decisions on restoring
            // the value, staying in edit mode and showing the grid's error are copied back.
            var errorArgs = new DataGridCellErrorEventArgs(new DataGridCell(GridControl.ActiveCell));
            CellDataError(this, errorArgs);

            e.RestoreOriginalValue = errorArgs.RestoreOriginalValue;
            e.StayInEditMode = errorArgs.StayInEditMode;
            e.RaiseErrorEvent = errorArgs.RaiseErrorEvent;
        }

        /// <summary>
        /// Handles the grid's DoubleClickRow event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.DoubleClickRow" /> event. </param>
        private void OnGridDoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Double clicks in the filter row do not raise RowDoubleClick.
            if (GridControl.ActiveCell != null && GridControl.ActiveCell.IsFilterRowCell)
            {
                return;
            }

            OnDoubleClickRow(new DataGridRow(e.Row));
        }

        /// <summary>
        /// Occurs once right before the layout gets applied.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.InitializeLayout" /> event. </param>
        private void OnGridInitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Builds the band list from the grid's own bands when a DataSet or hierarchical source
            // is bound, then runs InitializeView with it.
            var list = new BandObjectList();
            foreach (UltraGridBand band in e.Layout.Bands)
            {
                var columns = new ColumnDefinitionList();
                foreach (UltraGridColumn originalColumn in band.Columns)
                {
                    var columnDefinition = new ColumnDefinitionObject(originalColumn.Key)
                    {
                        DisplayIndex = columns.Count,
                        Text = originalColumn.Header.Caption
                    };
                    columnDefinition.PresetFromType(originalColumn.DataType);

                    columns.Add(columnDefinition);
                }

                list.Add(new BandObject { Key = band.Key, OriginalColumns = columns });
            }

            this.InitializeView(list);
        }

        /// <summary>
        /// Handles the grid's InitializeRow event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.InitializeRow" /> event. </param>
        private void OnGridInitializeRow(object sender, InitializeRowEventArgs e)
        {
            // InitializeRow is raised only for data rows.
            if (e.Row.IsDataRow)
            {
                this.OnInitializeRow(new DataGridRow(e.Row));
            }

            // Rules are applied to every row except an add row being initialized for the first
            // time.
            if (e.ReInitialize || !e.Row.IsAddRow || !e.Row.IsDataRow)
            {
                this.ValidateRuleBasedLayout(e.Row);
            }
        }

        /// <summary>
        /// Handles the grid's KeyDown event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.KeyDown" /> event. </param>
        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed in the filter row are not handled or forwarded here.
            if (GridControl.ActiveCell != null && GridControl.ActiveCell.IsFilterRowCell)
            {
                return;
            }

            // Shift plus Right or Left expands or collapses the active row, or else its parent.
            // Without an active row they do nothing.
            if (e.KeyCode == Keys.Right && e.Shift && GridControl.ActiveRow != null)
            {
                // Shift+Right expands a collapsed expandable row, or else expands its collapsed
                // parent.
                if (GridControl.ActiveRow.IsExpandable && !GridControl.ActiveRow.IsExpanded)
                {
                    GridControl.ActiveRow.Expanded = true;
                }
                else if (GridControl.ActiveRow.ParentRow != null && !GridControl.ActiveRow.ParentRow.IsExpanded)
                {
                    GridControl.ActiveRow.ParentRow.Expanded = true;
                }
            }

            if (e.KeyCode == Keys.Left && e.Shift && GridControl.ActiveRow != null)
            {
                // Shift+Left collapses an expanded row, or else collapses its expanded parent.
                if (GridControl.ActiveRow.IsExpandable && GridControl.ActiveRow.IsExpanded)
                {
                    GridControl.ActiveRow.Expanded = false;
                }
                else if (GridControl.ActiveRow.ParentRow != null && GridControl.ActiveRow.ParentRow.IsExpanded)
                {
                    GridControl.ActiveRow.ParentRow.Expanded = false;
                }
            }

            // Shift+Ctrl+F12 writes each first-band column key and width, one per line, to a text
            // file at a fixed path.
            if (e.KeyCode == Keys.F12 && e.Shift && e.Control)
            {
                var sb = new StringBuilder();

                foreach (var column in GridControl.DisplayLayout.Bands[0].Columns)
                {
                    sb.AppendLine(string.Format("{0}: {1}", column.Key, column.Width));
                }

                System.IO.File.WriteAllText(@"c:\browser.txt", sb.ToString());
            }

            // Forwarded to this control's OnKeyDown, so its KeyDown subscribers and the search box
            // check also see grid keys.
            this.OnKeyDown(e);
        }

        /// <summary>
        /// Handles the grid's KeyPress event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.KeyPress" /> event. </param>
        private void OnGridKeyPress(object sender, KeyPressEventArgs e)
        {
            // Grid key presses are forwarded to this control's KeyPress event, including those in
            // the filter row.
            this.OnKeyPress(e);
        }

        /// <summary>
        /// Handles the grid's KeyUp event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.KeyUp" /> event. </param>
        private void OnGridKeyUp(object sender, KeyEventArgs e)
        {
            // Key releases in the filter row are not forwarded.
            if (GridControl.ActiveCell != null && GridControl.ActiveCell.IsFilterRowCell)
            {
                return;
            }

            this.OnKeyUp(e);
        }

        /// <summary>
        /// Handles the grid's MouseClick event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseClick" /> event. </param>
        private void OnGridMouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        /// <summary>
        /// Handles the grid's MouseDoubleClick event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseDoubleClick" /> event. </param>
        private void OnGridMouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Handles the grid's MouseDown event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseDown" /> event. </param>
        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            // A right click on a row makes it the active row. Without MultiSelect the old active
            // row is deselected first; with AutoSelect and a click outside the current selection,
            // the selection is cleared. AutoSelect also selects the clicked row.
            if (e.Button == MouseButtons.Right)
            {
                var element = GridControl.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));

                if (element != null)
                {
                    UltraGridRow row = (UltraGridRow)element.GetContext(typeof(UltraGridRow));
                    if (row != null)
                    {
                        if (GridControl.ActiveRow != null)
                        {
                            if (!MultiSelect)
                            {
                                GridControl.ActiveRow.Selected = false;
                                GridControl.ActiveRow = null;
                                GridControl.ActiveCell = null;
                            }
                            else
                            {
                                if (AutoSelect && GridControl.Selected.Rows.Count > 0 && !GridControl.Selected.Rows.Contains(row))
                                {
                                    GridControl.Selected.Rows.Clear();
                                }
                            }
                        }

                        GridControl.ActiveRow = row;
                        if (AutoSelect)
                        {
                            GridControl.ActiveRow.Selected = true;
                        }
                    }

                    // A right click on a column header opens the column chooser instead, and the
                    // mouse event is not forwarded.
                    if(ShowColumnChooser)
                    {
                        Infragistics.Win.UltraWinGrid.ColumnHeader columnHeader = (Infragistics.Win.UltraWinGrid.ColumnHeader)element.GetContext(typeof(Infragistics.Win.UltraWinGrid.ColumnHeader));
                        if (columnHeader != null)
                        {
                            this.HeaderMenu.Items.Clear();
                            this.HeaderMenu.Tag = columnHeader.Band;
                            foreach (UltraGridColumn column in columnHeader.Band.Columns)
                            {
                                // Columns marked hidden in the layout or without text are not
                                // listed; the layout lookup needs a band and column with the same
                                // keys.
                                if (!this.LayoutHolder.Bands[columnHeader.Band.Key].Columns[column.Key].Hidden
                                    && !string.IsNullOrEmpty(this.LayoutHolder.Bands[columnHeader.Band.Key].Columns[column.Key].Text))
                                {
                                    ToolStripMenuItem item = this.HeaderMenu.Items.Add(column.Header.Caption) as ToolStripMenuItem;
                                    if (item != null)
                                    {
                                        // Empty captions fall back to the column key; the item
                                        // name always holds the key, which OnHeaderItemClicked
                                        // uses.
                                        if (string.IsNullOrEmpty(item.Text))
                                        {
                                            item.Text = column.Key;
                                        }

                                        item.Name = column.Key;
                                        item.Checked = !column.Hidden;
                                    }
                                }
                            }

                            // The grid's own menu is put back when the header menu closes.
                            var gridMenu = GridControl.ContextMenuStrip;
                            GridControl.ContextMenuStrip = this.HeaderMenu;
                            this.HeaderMenu.Closed += (s, args) => { GridControl.ContextMenuStrip = gridMenu; };

                            HeaderMenu.Show(GridControl, e.Location);
                            return;
                        }
                    }
                }
            }

            // Every other mouse-down, including a right click on a row, reaches this control's
            // MouseDown event.
            this.OnMouseDown(e);
        }

        /// <summary>
        /// Handles the grid's MouseEnter event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseEnter" /> event. </param>
        private void OnGridMouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        /// <summary>
        /// Handles the grid's MouseHover event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseHover" /> event. </param>
        private void OnGridMouseHover(object sender, EventArgs e)
        {
            this.OnMouseHover(e);
        }

        /// <summary>
        /// Handles the grid's MouseLeave event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseLeave" /> event. </param>
        private void OnGridMouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        /// <summary>
        /// Handles the grid's MouseMove event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseMove" /> event. </param>
        private void OnGridMouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        /// <summary>
        /// Handles the grid's MouseUp event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> Contains data pertaining to the <see cref="UltraGrid.MouseUp" /> event. </param>
        private void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        /// <summary>
        /// Toggles the hidden state of the clicked column in the band stored in the menu's Tag.
        /// </summary>
        private void OnHeaderItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            UltraGridBand band = HeaderMenu.Tag as UltraGridBand;
            if (band == null)
            {
                return;
            }

            band.Columns[e.ClickedItem.Name].Hidden = !band.Columns[e.ClickedItem.Name].Hidden;
        }

        /// <summary>
        /// Without subscribers the layout's view handler is left as it is.
        /// </summary>
        private void OnInitializeLayout(LayoutContainer layout)
        {
            if (InitializeLayout == null)
            {
                return;
            }

            var e = new InitializeLayoutEventArgs(layout.Bands);
            InitializeLayout(this, e);
            // The handler from the event arguments replaces the layout's, so a handler that
            // supplies none leaves it null and InitializeView creates the internal one.
            LayoutHolder.ViewHandler = e.ViewHandler;
        }

        /// <summary>
        /// Fires the InitializeRow event.
        /// </summary>
        /// <param name="row"></param>
        private void OnInitializeRow(DataGridRow row)
        {
            var handler = InitializeRow;
            if (handler != null)
            {
                handler(this, new DataGridInitializeRowEventArgs(row));
            }
        }

        /// <summary>
        /// Every list change refreshes the commands; an item change also reapplies the appearance
        /// rules of the row whose list index matches, for example NewIndex 4 finds the row with
        /// ListIndex 4.
        /// </summary>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (_CommandController != null)
            {
                _CommandController.Refresh();
            }

            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0)
            {
                var row = Rows.Where(r => r.ListIndex == e.NewIndex).FirstOrDefault();
                if (row != null)
                {
                    this.RefreshAppearanceRules(row);
                }
            }
        }

        #endregion Private Methods

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string CurrentViewStream
        {
            // Reading saves the grid state into "<Aktuell>" first and returns its configuration;
            // with no view handler or no such view it returns null.
            get
            {
                if (LayoutHolder == null || LayoutHolder.ViewHandler == null)
                {
                    return null;
                }
                var currentView = LayoutHolder.ViewHandler.Views.Find("<Aktuell>");
                if (currentView == null)
                {
                    return null;
                }

                this.UpdateView(currentView);
                return currentView.Configuration;
            }

            // Only stored; InitializeView loads it as "<Aktuell>" when the next source is bound.
            set
            {
                _CurrentViewStream = value;
            }
        }

        /// <summary>
        /// The handlers are removed from the inner grid only if one was created; in design mode
        /// there is none.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_UltraGrid != null)
            {
                UnWireEvents();
                _UltraGrid.DataSource = null;
            }

            // All references are dropped, so reading GridControl after this would create a new
            // grid.
            _LayoutContainer = null;
            _HeaderMenu = null;
            _CommandController = null;
            _DataSource = null;
            _UltraGrid = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGridView));
            pnlBack = new BackgroundPanel();
            pnlHeader = new CaptionPanel();
            txtSearch = new TextBoxButton();
            pnlBack.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBack
            // 
            pnlBack.BackColor = SystemColors.Control;
            pnlBack.Controls.Add(pnlHeader);
            pnlBack.Dock = DockStyle.Fill;
            pnlBack.Font = new Font("Microsoft Sans Serif", 8.25F);
            pnlBack.Location = new Point(0, 0);
            pnlBack.Name = "pnlBack";
            pnlBack.Size = new Size(729, 432);
            pnlBack.TabIndex = 3;
            // 
            // pnlHeader
            // 
            pnlHeader.BorderSides = Border3DSide.Bottom;
            pnlHeader.Controls.Add(txtSearch);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Font = new Font("Microsoft Sans Serif", 8.25F);
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(729, 26);
            pnlHeader.TabIndex = 2;
            // 
            // txtSearch
            // 
            txtSearch.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            txtSearch.CharacterCasing = CharacterCasing.Normal;
            txtSearch.CommandEnabled = true;
            txtSearch.CommandIcon = ((Image)(resources.GetObject("txtSearch.CommandIcon")));
            txtSearch.Font = new Font("Microsoft Sans Serif", 8.25F);
            txtSearch.Location = new Point(526, 3);
            txtSearch.MaxLength = 32767;
            txtSearch.Multiline = false;
            txtSearch.Name = "txtSearch";
            txtSearch.NullText = null;
            txtSearch.PasswordChar = '\0';
            txtSearch.ReadOnly = false;
            txtSearch.ScrollBars = ScrollBars.None;
            txtSearch.Size = new Size(200, 20);
            txtSearch.TabIndex = 1;
            txtSearch.TextAlign = HorizontalAlignment.Left;
            // 
            // DataGridView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlBack);
            Name = "DataGridView";
            Size = new Size(729, 432);
            pnlBack.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion Component Designer generated code


        #region IDecorated Members

        /// <summary>
        /// Set by ValidateGridControl from StyleManager.Decorate, and may be replaced through this
        /// interface.
        /// </summary>
        Decorator IDecorated.Decorator
        {
            get
            {
                return _Decorator;
            }

            set
            {
                _Decorator = value;
            }
        }

        /// <summary>
        /// Repaints the user control itself.
        /// </summary>
        void IDecorated.Invalidate()
        {
            this.Invalidate();
        }

        #endregion IDecorated Members

        /// <summary>
        /// Pairs the current band definitions with the view handler; the control creates it in
        /// LayoutHolder, InitializeView fills it and Reset discards it.
        /// </summary>
        internal class LayoutContainer
        {
            #region Public Properties

            /// <summary>
            /// Null until OnInitializeLayout takes one from its subscribers or InitializeView
            /// creates the internal handler.
            /// </summary>
            public ViewHandlerBase ViewHandler { get; set; }
            /// <summary>
            /// The band list built for the bound source, holding the original column definitions.
            /// </summary>
            public BandObjectList Bands { get; set; }

            #endregion Public Properties
        }
    }
}

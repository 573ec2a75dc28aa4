// Stand-in for the Infragistics grid (layout, bands, columns), written from this project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Layout of a grid: bands, settings and the element tree.</summary>
    public class UltraGridLayout
    {
        internal UltraGridLayout(UltraGrid grid)
        {
            Grid = grid;
            Bands = new BandsCollection();
            Bands.Items.Add(new UltraGridBand(string.Empty, 0) { Layout = this });
        }

        public UltraGrid Grid { get; }
        public BandsCollection Bands { get; }
        public BandsSerializer BandsSerializer { get; } = new BandsSerializer();
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public AppearanceBase Appearance { get; } = new AppearanceBase();
        public AppearanceBase CaptionAppearance { get; } = new AppearanceBase();
        public AutoFitStyle AutoFitStyle { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public int InterBandSpacing { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public bool UseFixedHeaders { get; set; }
        public UseScrollWindow UseScrollWindow { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }

        /// <summary>Number of band levels built from the data (1 = flat).</summary>
        public int MaxBandDepth { get; set; } = 100;

        /// <summary>SingleBand builds band 0 only; MultiBand also builds child bands.</summary>
        public ViewStyle ViewStyle { get; set; }

        /// <summary>Root of the element tree as it is painted.</summary>
        public UIElement UIElement => Grid.BuildElements();
    }

    /// <summary>Settings of the layout or of one band; a band's Default values defer to the layout's.</summary>
    public class UltraGridOverride
    {
        public AppearanceBase ActiveCellAppearance { get; } = new AppearanceBase();
        public AppearanceBase ActiveRowAppearance { get; } = new AppearanceBase();
        public AppearanceBase CellAppearance { get; } = new AppearanceBase();
        public AppearanceBase FilterRowPromptAppearance { get; } = new AppearanceBase();
        public AppearanceBase HeaderAppearance { get; } = new AppearanceBase();
        public AppearanceBase RowAlternateAppearance { get; } = new AppearanceBase();
        public AppearanceBase RowAppearance { get; } = new AppearanceBase();
        public AppearanceBase SelectedRowAppearance { get; } = new AppearanceBase();
        public AppearanceBase SpecialRowSeparatorAppearance { get; } = new AppearanceBase();
        public AppearanceBase SummaryFooterAppearance { get; } = new AppearanceBase();
        public AppearanceBase SummaryValueAppearance { get; } = new AppearanceBase();
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleHeader { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public UIElementBorderStyle BorderStyleSpecialRowSeparator { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public int DefaultRowHeight { get; set; }
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public FilterEvaluationTrigger FilterEvaluationTrigger { get; set; }
        public FilterOperandStyle FilterOperandStyle { get; set; }
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }
        public FilterOperatorLocation FilterOperatorLocation { get; set; }
        public string FilterRowPrompt { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public Color FixedCellSeparatorColor { get; set; }
        public FixedHeaderIndicator FixedHeaderIndicator { get; set; }
        public DefaultableBoolean GroupByColumnsHidden { get; set; }
        public string GroupByRowDescriptionMask { get; set; }
        public GroupByRowInitialExpansionState GroupByRowInitialExpansionState { get; set; }
        public int GroupByRowPadding { get; set; }
        public GroupBySummaryDisplayStyle GroupBySummaryDisplayStyle { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SpecialRowSeparator SpecialRowSeparator { get; set; }
        public int SpecialRowSeparatorHeight { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }
        public DefaultableBoolean SummaryFooterCaptionVisible { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public string TemplateAddRowPrompt { get; set; }
    }

    /// <summary>The drop area for group-by columns (not shown by the stand-in).</summary>
    public class GroupByBox
    {
        public bool Hidden { get; set; }
        public string Prompt { get; set; }
    }

    /// <summary>The bands built from the data source; band 0 is always there.</summary>
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        internal List<UltraGridBand> Items = new List<UltraGridBand>();
        public int Count => Items.Count;
        public UltraGridBand this[int index] => Items[index];
        public UltraGridBand this[string key] => Find(Items, key) ?? throw new ArgumentException("No band " + key);
        public bool Exists(string key) => Find(Items, key) != null;
        public IEnumerator<UltraGridBand> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal static UltraGridBand Find(List<UltraGridBand> bands, string key)
            => bands.FirstOrDefault(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Bands laid out before binding; binding takes a band of the same key over.</summary>
    public class BandsSerializer
    {
        internal List<UltraGridBand> Items = new List<UltraGridBand>();

        public UltraGridBand this[string key] => BandsCollection.Find(Items, key) ?? throw new ArgumentException("No band " + key);
        public bool Exists(string key) => BandsCollection.Find(Items, key) != null;

        public void Add(UltraGridBand band) => Items.Add(band);
    }

    /// <summary>A level of the data: columns, filters, sorting and summaries.</summary>
    public class UltraGridBand
    {
        /// <summary>
        /// parentIndex is ignored in this stub, so a band built here has no parent band. In
        /// Infragistics, the argument names the index of the parent band.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            FilterRow = new UltraGridFilterRow(this);
            Columns = new ColumnsCollection(this);
            ColumnFilters = new ColumnFiltersCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
            Summaries = new SummarySettingsCollection(this);
        }

        public string Key { get; }
        public UltraGridLayout Layout { get; internal set; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public ColumnsCollection Columns { get; }
        public ColumnFiltersCollection ColumnFilters { get; }
        public SortedColumnsCollection SortedColumns { get; }
        public SummarySettingsCollection Summaries { get; }
        public bool ColHeadersVisible { get; set; } = true;
        public string SummaryFooterCaption { get; set; }
        internal UltraGrid Grid => Layout?.Grid;

        /// <summary>The parent band's column whose values are this band's lists.</summary>
        internal UltraGridColumn ChapterColumn { get; set; }
        internal List<UltraGridBand> ChildBands { get; } = new List<UltraGridBand>();

        /// <summary>Top-level row collections of this band (band 0: the grid's rows; else one per parent row).</summary>
        internal List<RowsCollection> Lists { get; } = new List<RowsCollection>();
        internal UltraGridFilterRow FilterRow { get; }

        internal AllowAddNew AllowAddNewResolved
            => Override.AllowAddNew != AllowAddNew.Default ? Override.AllowAddNew : Layout?.Override.AllowAddNew ?? AllowAddNew.Default;

        internal bool FilterRowShown
            => (Override.AllowRowFiltering != DefaultableBoolean.Default ? Override.AllowRowFiltering : Layout?.Override.AllowRowFiltering) == DefaultableBoolean.True;

        /// <summary>Adds an item to the band's list, makes its row active and returns it.</summary>
        public UltraGridRow AddNew() => Lists.Count > 0 ? Lists[0].AddNew() : null;

        /// <summary>Re-sorts and regroups all rows of the band.</summary>
        internal void Rearrange()
        {
            foreach (var rows in Lists)
                rows.Arrange();
            Grid?.Repaint();
        }

        /// <summary>Displayed columns in display order.</summary>
        internal List<UltraGridColumn> VisibleColumns()
        {
            bool hideGroups = Layout?.Override.GroupByColumnsHidden == DefaultableBoolean.True;
            return Columns.Where(c => !c.Hidden && !c.IsChaptered && !(hideGroups && c.IsGroupByColumn)).OrderBy(c => c.Header.VisiblePosition).ToList();
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand _Band;
        private readonly List<UltraGridColumn> _Items = new List<UltraGridColumn>();
        internal ColumnsCollection(UltraGridBand band) { _Band = band; }

        public int Count => _Items.Count;
        public UltraGridColumn this[int index] => _Items[index];
        public UltraGridColumn this[string key] => Find(key) ?? throw new ArgumentException("No column " + key);
        public bool Exists(string key) => Find(key) != null;

        /// <summary>Adds an unbound column.</summary>
        public UltraGridColumn Add(string key, string caption)
        {
            var column = new UltraGridColumn(_Band, key, caption);
            column.Header.VisiblePosition = _Items.Count;
            _Items.Add(column);
            _Band.Grid?.Repaint();
            return column;
        }

        internal int IndexOf(UltraGridColumn column) => _Items.IndexOf(column);
        internal UltraGridColumn Find(string key) => _Items.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<UltraGridColumn> GetEnumerator() => _Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridColumn
    {
        private bool _Hidden;
        private int _Width = 100;
        private SortIndicator _SortIndicator;

        internal UltraGridColumn(UltraGridBand band, string key, string caption)
        {
            Band = band;
            Key = key;
            Header = new ColumnHeader(this) { Caption = caption };
        }

        public UltraGridBand Band { get; }
        public string Key { get; }
        public ColumnHeader Header { get; }
        public AppearanceBase CellAppearance { get; } = new AppearanceBase();
        public Activation CellActivation { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public string MaskInput { get; set; }
        public MaskMode MaskClipMode { get; set; }
        public MaskMode MaskDataMode { get; set; }
        public MaskMode MaskDisplayMode { get; set; }

        /// <summary>Format string applied to cell texts.</summary>
        public string Format { get; set; }

        /// <summary>The bound property, null for unbound columns.</summary>
        internal PropertyDescriptor Property { get; set; }
        public Type DataType => Property?.PropertyType ?? typeof(object);
        public bool IsReadOnly => Property != null && Property.IsReadOnly;

        /// <summary>True for a column holding child lists (shown as a child band, not as cells).</summary>
        public bool IsChaptered { get; internal set; }
        public bool IsGroupByColumn { get; internal set; }
        public int Index => Band.Columns.IndexOf(this);

        public bool Hidden
        {
            get { return _Hidden; }
            set { _Hidden = value; Band.Grid?.Repaint(); }
        }

        public int Width
        {
            get { return _Width; }
            set { _Width = value; Band.Grid?.Repaint(); }
        }

        /// <summary>Setting None or Disabled takes the column out of the sort.</summary>
        public SortIndicator SortIndicator
        {
            get { return _SortIndicator; }
            set
            {
                // Setting Ascending or Descending only stores the indicator here, without adding
                // the column to SortedColumns or re-sorting. In Infragistics, setting either value
                // sorts the rows by that column.
                _SortIndicator = value;
                if (value == SortIndicator.None || value == SortIndicator.Disabled)
                    Band.SortedColumns.Remove(this);
            }
        }

        internal void SetSortIndicator(SortIndicator value) => _SortIndicator = value;
    }

    public class ColumnHeader
    {
        internal ColumnHeader(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public UltraGridBand Band => Column.Band;
        public AppearanceBase Appearance { get; } = new AppearanceBase();
        public string Caption { get; set; }
        public bool Fixed { get; set; }
        public string ToolTipText { get; set; }

        /// <summary>Display, print and export order of the column.</summary>
        public int VisiblePosition { get; set; }
    }

    /// <summary>Sorted columns in sort order; group-by columns come first.</summary>
    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand _Band;
        private readonly List<UltraGridColumn> _Items = new List<UltraGridColumn>();
        internal SortedColumnsCollection(UltraGridBand band) { _Band = band; }

        public void Add(string key, bool descending, bool groupBy)
        {
            var column = _Band.Columns[key];
            _Items.Remove(column);
            column.SetSortIndicator(descending ? SortIndicator.Descending : SortIndicator.Ascending);
            column.IsGroupByColumn = groupBy;
            _Items.Insert(groupBy ? _Items.Count(c => c.IsGroupByColumn) : _Items.Count, column);
            _Band.Rearrange();
        }

        /// <summary>
        /// regroup is ignored in this stub, and both values re-sort and regroup every rows
        /// collection of the band. In Infragistics, false re-sorts the rows without regrouping
        /// them.
        /// </summary>
        public void RefreshSort(bool regroup) => _Band.Rearrange();

        internal void Remove(UltraGridColumn column)
        {
            if (_Items.Remove(column))
            {
                column.IsGroupByColumn = false;
                _Band.Rearrange();
            }
        }

        /// <summary>Header click: toggles the column's direction; without add, other plain sort columns are dropped.</summary>
        internal void Toggle(UltraGridColumn column, bool add)
        {
            if (!add)
            {
                foreach (var c in _Items.Where(c => c != column && !c.IsGroupByColumn).ToList())
                {
                    _Items.Remove(c);
                    c.SetSortIndicator(SortIndicator.None);
                }
            }
            Add(column.Key, column.SortIndicator == SortIndicator.Ascending, column.IsGroupByColumn);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() => _Items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

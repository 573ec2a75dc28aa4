// Stand-in for the Infragistics grid (rows, cells, selection), written from this project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Rows of one level in display order (sorted, group-by rows when grouped). A top-level collection
    /// follows its list; a group-by row's collection holds the rows grouped under it.
    /// </summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private List<UltraGridRow> _Rows = new List<UltraGridRow>();
        private UltraGridRow _TemplateAddRow;

        internal RowsCollection(UltraGridBand band, UltraGridRow parentRow, IList list, RowsCollection home)
        {
            Band = band;
            ParentRow = parentRow;
            List = list;
            Home = home ?? this;
            if (list != null)
            {
                band.Lists.Add(this);
                var bindingList = list as IBindingList;
                if (bindingList != null)
                    bindingList.ListChanged += OnListChanged;
            }
        }

        public UltraGridBand Band { get; }

        /// <summary>Null for the grid's rows; the parent row for child-band and grouped rows.</summary>
        public UltraGridRow ParentRow { get; }
        public int Count => _Rows.Count;
        public UltraGridRow this[int index] => _Rows[index];
        public UltraGridFilterRow FilterRow => Band.FilterRow;

        /// <summary>The add row: a value written to it goes into a new item of the list.</summary>
        public UltraGridRow TemplateAddRow
        {
            // This stub creates the add row on first read whatever the band's add-new setting is,
            // unlike Infragistics, which gives null when the template add-row is not enabled.
            get
            {
                if (_TemplateAddRow == null)
                {
                    _TemplateAddRow = new UltraGridRow(this, null) { IsTemplate = true };
                    Band.Grid?.OnInitializeRow(_TemplateAddRow, false);
                }
                return _TemplateAddRow;
            }
        }

        public SummaryValuesCollection SummaryValues => new SummaryValuesCollection(this);
        public int FilteredInNonGroupByRowCount => GetFilteredInNonGroupByRows().Length;
        internal IList List { get; }

        /// <summary>The top-level collection the rows come from.</summary>
        internal RowsCollection Home { get; }

        /// <summary>Data rows: in list order for a top-level collection, in display order under a group-by row.</summary>
        internal List<UltraGridRow> Data { get; set; } = new List<UltraGridRow>();
        internal Dictionary<string, bool> GroupState { get; } = new Dictionary<string, bool>();
        public bool Contains(UltraGridRow row) => _Rows.Contains(row);

        public UltraGridRow[] GetFilteredInNonGroupByRows()
        {
            var rows = new List<UltraGridRow>();
            foreach (var row in _Rows)
            {
                var group = row as UltraGridGroupByRow;
                if (group != null)
                    rows.AddRange(group.Rows.GetFilteredInNonGroupByRows());
                else if (!row.IsFilteredOut)
                    rows.Add(row);
            }
            return rows.ToArray();
        }

        public void ExpandAll(bool recursive) => SetExpanded(true, recursive);
        public void CollapseAll(bool recursive) => SetExpanded(false, recursive);

        /// <summary>FireInitializeRow raises InitializeRow again for every data row; ReloadData re-reads the list.</summary>
        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.ReloadData)
            {
                if (Home.List != null)
                    Home.Sync();
                return;
            }
            foreach (var row in Data)
                Band.Grid?.OnInitializeRow(row, true);
            Band.Grid?.Repaint();
        }

        public IEnumerator<UltraGridRow> GetEnumerator() => _Rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Matches the rows to the list items, keeping the rows of items still there.</summary>
        internal void Sync()
        {
            var old = new Dictionary<object, UltraGridRow>(SameObject.Instance);
            foreach (var row in Data)
            {
                if (row.ListObject != null)
                    old[Key(row.ListObject)] = row;
            }

            var data = new List<UltraGridRow>();
            var added = new List<UltraGridRow>();
            for (int i = 0; i < List.Count; i++)
            {
                var item = List[i];
                UltraGridRow row;
                if (item != null && old.TryGetValue(Key(item), out row))
                    old.Remove(Key(item));
                else
                    added.Add(row = new UltraGridRow(this, item));
                row.ListObject = item;
                row.ListIndex = i;
                data.Add(row);
            }
            Data = data;

            foreach (var row in old.Values)
                Band.Grid?.Forget(row);
            Arrange();
            foreach (var row in added)
                Band.Grid?.OnInitializeRow(row, false);
            Band.Grid?.Repaint();
        }

        /// <summary>Sorts the data rows by the band's sorted columns and builds the group-by rows.</summary>
        internal void Arrange()
        {
            var sorted = Band.SortedColumns.ToList();
            var rows = new List<UltraGridRow>(Data);
            rows.Sort((a, b) =>
            {
                foreach (var column in sorted)
                {
                    int result = Values.Compare(a.Cells[column].Value, b.Cells[column].Value);
                    if (result != 0)
                        return column.SortIndicator == SortIndicator.Descending ? -result : result;
                }
                return a.ListIndex.CompareTo(b.ListIndex);
            });
            SetRows(Group(rows, sorted.Where(c => c.IsGroupByColumn).ToList(), 0, string.Empty));
        }

        internal UltraGridRow AddNew()
        {
            var bindingList = Home.List as IBindingList;
            var item = bindingList != null && bindingList.AllowNew ? bindingList.AddNew() : null;
            if (item == null)
                return null;
            Func<UltraGridRow> find = () => Home.Data.FirstOrDefault(r => ReferenceEquals(Key(r.ListObject), Key(item)));
            var row = find();
            if (row == null)
            {
                Home.Sync();
                row = find();
            }
            if (row != null)
            {
                row.IsAdding = true;
                if (Band.Grid != null)
                    Band.Grid.ActiveRow = row;
            }
            return row;
        }

        internal void SetExpanded(bool expanded, bool recursive)
        {
            foreach (var row in _Rows)
            {
                if (recursive)
                    row.SetAllExpanded(expanded);
                else
                    row.Expanded = expanded;
            }
        }

        internal void Detach()
        {
            var bindingList = List as IBindingList;
            if (bindingList != null)
                bindingList.ListChanged -= OnListChanged;
        }

        private void SetRows(List<UltraGridRow> rows)
        {
            _Rows = rows;
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Index = i;
                rows[i].ParentCollection = this;
            }
        }

        private List<UltraGridRow> Group(List<UltraGridRow> rows, List<UltraGridColumn> groups, int level, string path)
        {
            if (level == groups.Count)
                return rows;
            var column = groups[level];
            var result = new List<UltraGridRow>();
            for (int i = 0, j; i < rows.Count; i = j)
            {
                var value = rows[i].Cells[column].Value;
                for (j = i + 1; j < rows.Count && Values.Compare(rows[j].Cells[column].Value, value) == 0; j++)
                {
                }
                var key = path + "\n" + column.Key + "=" + Values.Format(value, null);
                var group = new UltraGridGroupByRow(this, column, value, key);
                var part = rows.GetRange(i, j - i);
                group.Rows.Data = part;
                group.Rows.SetRows(Group(part, groups, level + 1, key));
                result.Add(group);
            }
            return result;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                Band.Grid?.DataBind();
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < Data.Count
                     && ReferenceEquals(Key(List[e.NewIndex]), Key(Data[e.NewIndex].ListObject)))
            {
                Band.Grid?.OnInitializeRow(Data[e.NewIndex], true);
                Band.Grid?.Repaint();
            }
            else
                Sync();
        }

        /// <summary>A DataRowView is matched by its DataRow, since views of a DataView may be recreated.</summary>
        private static object Key(object item) => (item as DataRowView)?.Row ?? item;

        private class SameObject : IEqualityComparer<object>
        {
            public static readonly SameObject Instance = new SameObject();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }

    public class UltraGridRow
    {
        private CellsCollection _Cells;
        private AppearanceBase _Appearance;
        private ChildBandsCollection _ChildBands;
        private bool _Hidden;
        private int _Height;
        private protected bool _Expanded;

        internal UltraGridRow(RowsCollection owner, object item)
        {
            Band = owner.Band;
            Home = owner.Home;
            ParentCollection = owner;
            ListObject = item;
        }

        internal UltraGridRow(UltraGridBand band) { Band = band; }

        public UltraGridBand Band { get; }
        public RowsCollection ParentCollection { get; internal set; }

        /// <summary>The parent data row of a child-band row, the group-by row of a grouped row, else null.</summary>
        public UltraGridRow ParentRow => ParentCollection?.ParentRow;

        /// <summary>The bound item (a DataRowView for tables).</summary>
        public object ListObject { get; internal set; }
        public int ListIndex { get; internal set; } = -1;

        /// <summary>Position in ParentCollection.</summary>
        public int Index { get; internal set; } = -1;

        /// <summary>Position among the displayed rows.</summary>
        public int VisibleIndex => Band.Grid?.VisibleIndexOf(this) ?? -1;
        public CellsCollection Cells => _Cells ?? (_Cells = new CellsCollection(this));
        public AppearanceBase Appearance => _Appearance ?? (_Appearance = new AppearanceBase());
        public string ToolTipText { get; set; }

        /// <summary>True while the row has edits not yet committed to its item.</summary>
        public bool DataChanged { get; internal set; }
        public virtual bool IsFilterRow => false;
        public virtual bool IsGroupByRow => false;
        /// <summary>
        /// Always false in this stub, because it never builds summary rows; in Infragistics a
        /// summary row returns true here.
        /// </summary>
        public bool IsSummaryRow => false;
        public bool IsDataRow => !IsTemplate && !IsFilterRow && !IsGroupByRow;
        public bool IsAddRow => IsTemplate || IsAdding;

        /// <summary>Judged against the band's column filters when read.</summary>
        public virtual bool IsFilteredOut => IsDataRow && !Band.ColumnFilters.Meets(this);
        public virtual bool IsExpandable => IsDataRow && Band.ChildBands.Count > 0;
        public bool IsExpanded => Expanded;

        public bool Hidden
        {
            get { return _Hidden; }
            set { _Hidden = value; Band.Grid?.Repaint(); }
        }

        /// <summary>Height in pixels; until one is set, the grid's row height.</summary>
        public int Height
        {
            get { return _Height > 0 ? _Height : Band.Grid?.RowHeight ?? 0; }
            set { _Height = value; Band.Grid?.Repaint(); }
        }

        public bool Selected
        {
            get { return Band.Grid != null && Band.Grid.Selected.Rows.Contains(this); }
            set { Band.Grid?.Selected.Rows.Set(this, value); }
        }

        public bool Expanded
        {
            get { return _Expanded; }
            set
            {
                if (_Expanded == value || !IsExpandable)
                    return;
                _Expanded = value;
                OnExpandedChanged();
                Band.Grid?.OnRowExpandedChanged(this);
            }
        }

        /// <summary>The child bands' rows of a data row; null when the band has no child bands.</summary>
        public ChildBandsCollection ChildBands
            => IsDataRow && Band.ChildBands.Count > 0 ? _ChildBands ?? (_ChildBands = new ChildBandsCollection(this)) : null;

        internal RowsCollection Home { get; }
        internal bool IsTemplate { get; set; }
        internal bool IsAdding { get; set; }

        public void ExpandAll() => SetAllExpanded(true);
        public void CollapseAll() => SetAllExpanded(false);

        /// <summary>Filters are evaluated when read, so this only repaints.</summary>
        public void RefreshFilters() => Band.Grid?.Repaint();

        public void RefreshSortPosition()
        {
            Home?.Arrange();
            Band.Grid?.Repaint();
        }

        /// <summary>Commits the row's edits (or the new item) to the list.</summary>
        public bool Update()
        {
            if (!DataChanged && !IsAdding)
                return false;
            var cancelAddNew = Home?.List as ICancelAddNew;
            if (IsAdding && cancelAddNew != null)
                cancelAddNew.EndNew(ListIndex);
            (ListObject as IEditableObject)?.EndEdit();
            DataChanged = IsAdding = false;
            foreach (var cell in Cells)
                cell.ClearOriginal();
            return true;
        }

        /// <summary>Drops a new item that was never edited.</summary>
        internal void CancelAdd()
        {
            IsAdding = false;
            var cancelAddNew = Home?.List as ICancelAddNew;
            if (cancelAddNew != null)
                cancelAddNew.CancelNew(ListIndex);
            else
                (ListObject as IEditableObject)?.CancelEdit();
        }

        internal void SetAllExpanded(bool expanded)
        {
            Expanded = expanded;
            foreach (var rows in SubRows())
                rows.SetExpanded(expanded, true);
        }

        internal virtual void OnExpandedChanged()
        {
        }

        internal virtual IEnumerable<RowsCollection> SubRows()
            => (_ChildBands ?? (_Expanded ? ChildBands : null))?.Items.Select(b => b.Rows) ?? Enumerable.Empty<RowsCollection>();
    }

    /// <summary>A row heading the rows that share a value of a group-by column.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        private readonly UltraGridColumn _Column;
        private readonly object _Value;
        private readonly string _Key;

        internal UltraGridGroupByRow(RowsCollection home, UltraGridColumn column, object value, string key) : base(home, null)
        {
            _Column = column;
            _Value = value;
            _Key = key;
            Rows = new RowsCollection(home.Band, this, null, home);
            bool expanded;
            _Expanded = home.GroupState.TryGetValue(key, out expanded)
                            ? expanded
                            : Band.Layout?.Override.GroupByRowInitialExpansionState == GroupByRowInitialExpansionState.Expanded;
        }

        public RowsCollection Rows { get; }
        public override bool IsGroupByRow => true;
        public override bool IsExpandable => true;
        public override bool IsFilteredOut => Rows.FilteredInNonGroupByRowCount == 0;

        /// <summary>The row text from GroupByRowDescriptionMask ([caption], [value], [count], [count,none,one,many]).</summary>
        internal string Description
        {
            get
            {
                int count = Rows.FilteredInNonGroupByRowCount;
                var mask = Band.Layout?.Override.GroupByRowDescriptionMask ?? "[caption]: [value] ([count])";
                mask = Regex.Replace(mask, @"\[count,([^,\]]*),([^,\]]*),([^\]]*)\]", m => m.Groups[count == 0 ? 1 : count == 1 ? 2 : 3].Value.Trim());
                return mask.Replace("[caption]", _Column.Header.Caption).Replace("[value]", Values.Format(_Value, _Column.Format))
                           .Replace("[count]", count.ToString(CultureInfo.CurrentCulture));
            }
        }

        internal override void OnExpandedChanged() => Home.GroupState[_Key] = Expanded;
        internal override IEnumerable<RowsCollection> SubRows() => new[] { Rows };
    }

    /// <summary>The row whose cells hold the filter texts of a band.</summary>
    public class UltraGridFilterRow : UltraGridRow
    {
        internal UltraGridFilterRow(UltraGridBand band) : base(band)
        {
        }

        public override bool IsFilterRow => true;

        /// <summary>Columns whose filter text changed since the last ApplyFilters.</summary>
        internal HashSet<UltraGridColumn> Changed { get; } = new HashSet<UltraGridColumn>();

        /// <summary>Raises BeforeRowFilterChanged for every changed filter cell and applies the filters.</summary>
        public bool ApplyFilters() => Band.Grid?.ApplyFilterRow(this) ?? false;
    }

    /// <summary>One cell per band column; the same cell object on every access.</summary>
    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow _Row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> _Cells = new Dictionary<UltraGridColumn, UltraGridCell>();
        internal CellsCollection(UltraGridRow row) { _Row = row; }

        public int Count => _Row.Band.Columns.Count;
        public UltraGridCell this[int index] => this[_Row.Band.Columns[index]];
        public UltraGridCell this[string key] => this[_Row.Band.Columns[key]];

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!_Cells.TryGetValue(column, out cell))
                    _Cells[column] = cell = new UltraGridCell(_Row, column);
                return cell;
            }
        }

        public bool Exists(string key) => _Row.Band.Columns.Exists(key);
        public IEnumerator<UltraGridCell> GetEnumerator() => _Row.Band.Columns.ToList().Select(c => this[c]).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridCell
    {
        private object _Stored;
        private object _Original;
        private bool _HasOriginal;
        private Activation? _Activation;
        private AppearanceBase _Appearance;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        public UltraGridBand Band => Row.Band;
        public AppearanceBase Appearance => _Appearance ?? (_Appearance = new AppearanceBase());
        public ColumnStyle Style { get; set; }
        public string ToolTipText { get; set; }
        public int Width => Column.Width;

        /// <summary>The cell's own activation if set, else the column's.</summary>
        public Activation Activation
        {
            get { return _Activation ?? Column.CellActivation; }
            set { _Activation = value; }
        }

        /// <summary>
        /// The bound item's value (filter text for filter cells). Setting converts to the column type,
        /// raises BeforeCellUpdate (cancellable), writes the item and raises AfterCellUpdate.
        /// </summary>
        public object Value
        {
            get { return Bound ? Column.Property.GetValue(Row.ListObject) : _Stored; }
            set
            {
                var grid = Grid;
                if (Row.IsFilterRow)
                {
                    if (!Equals(_Stored, value))
                    {
                        _Stored = value;
                        ((UltraGridFilterRow)Row).Changed.Add(Column);
                    }
                    grid?.Repaint();
                    return;
                }
                if (Row.IsTemplate && grid != null)
                {
                    grid.WriteTemplateCell(this, value);
                    return;
                }
                value = Values.ConvertTo(value, Column.DataType);
                if (grid != null && grid.OnBeforeCellUpdate(this, value))
                    return;
                if (Bound)
                {
                    MarkOriginal();
                    if (!Row.DataChanged)
                        (Row.ListObject as IEditableObject)?.BeginEdit();
                    Row.DataChanged = true;
                    Column.Property.SetValue(Row.ListObject, value ?? (Row.ListObject is DataRowView ? DBNull.Value : null));
                }
                else
                    _Stored = value;
                grid?.OnAfterCellUpdate(this);
            }
        }

        /// <summary>The value formatted with the column's Format; the editor text while editing.</summary>
        public string Text
            => Grid?.EditorText(this) ?? (Row.IsFilterRow ? Convert.ToString(_Stored, CultureInfo.CurrentCulture) : Values.Format(Value, Column.Format));

        /// <summary>The value before the current edit.</summary>
        public object OriginalValue => _HasOriginal ? _Original : Value;

        public bool CanEnterEditMode
            => Row.IsFilterRow ? Column.AllowRowFiltering != DefaultableBoolean.False && !Column.IsChaptered
                               : (Row.IsDataRow || Row.IsAddRow) && Activation == Activation.AllowEdit && !Column.IsReadOnly && !Column.IsChaptered;

        public bool IsFilterRowCell => Row.IsFilterRow;
        public bool IsInEditMode => Grid != null && Grid.EditCell == this;
        public EmbeddableEditorBase EditorResolved => new EmbeddableEditorBase(IsInEditMode, IsInEditMode ? Grid.EditValue : Value);
        public bool Activated => Grid != null && Grid.ActiveCell == this;

        public bool Selected
        {
            get { return Grid != null && Grid.Selected.Cells.Contains(this); }
            set { Grid?.Selected.Cells.Set(this, value); }
        }

        public int SelStart
        {
            get { return Editor?.SelectionStart ?? 0; }
            set { if (Editor != null) Editor.SelectionStart = value; }
        }

        public int SelLength
        {
            get { return Editor?.SelectionLength ?? 0; }
            set { if (Editor != null) Editor.SelectionLength = value; }
        }

        public string SelText
        {
            get { return Editor?.SelectedText ?? string.Empty; }
            set { if (Editor != null) Editor.SelectedText = value; }
        }

        private UltraGrid Grid => Row.Band.Grid;
        private bool Bound => Row.IsDataRow && Column.Property != null;
        private TextBox Editor => IsInEditMode ? Grid.EditorBox : null;

        public bool Activate()
        {
            if (Grid != null)
                Grid.ActiveCell = this;
            return Activated;
        }

        public void SelectAll() => Editor?.SelectAll();

        internal void MarkOriginal()
        {
            if (!_HasOriginal)
            {
                _Original = Value;
                _HasOriginal = true;
            }
        }

        internal void ClearOriginal()
        {
            _HasOriginal = false;
            _Original = null;
        }
    }

    public class ChildBandsCollection
    {
        internal ChildBandsCollection(UltraGridRow row) { Items = row.Band.ChildBands.Select(b => new UltraGridChildBand(b, row)).ToList(); }

        internal List<UltraGridChildBand> Items { get; }
        public int Count => Items.Count;
        public UltraGridChildBand this[int index] => Items[index];
        public UltraGridChildBand this[string key] => Find(key) ?? throw new ArgumentException("No child band " + key);
        public bool Exists(string key) => Find(key) != null;
        private UltraGridChildBand Find(string key) => Items.FirstOrDefault(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The rows of one child band under one parent row.</summary>
    public class UltraGridChildBand
    {
        internal UltraGridChildBand(UltraGridBand band, UltraGridRow parentRow)
        {
            var list = ListBindingHelper.GetList(band.ChapterColumn.Property.GetValue(parentRow.ListObject)) as IList;
            Key = band.Key;
            Rows = new RowsCollection(band, parentRow, list ?? new object[0], null);
            Rows.Sync();
        }

        public string Key { get; }
        public RowsCollection Rows { get; }
    }

    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Rows = new SelectedRowsCollection(grid);
            Cells = new SelectedCollection<UltraGridCell>(grid);
        }

        public SelectedRowsCollection Rows { get; }
        public SelectedCollection<UltraGridCell> Cells { get; }
    }

    public class SelectedRowsCollection : SelectedCollection<UltraGridRow>
    {
        internal SelectedRowsCollection(UltraGrid grid) : base(grid)
        {
        }
    }

    /// <summary>Selected rows or cells; a change raises AfterSelectChange.</summary>
    public class SelectedCollection<T>
    {
        private readonly UltraGrid _Grid;
        internal SelectedCollection(UltraGrid grid) { _Grid = grid; }

        public int Count => Items.Count;
        public T this[int index] => Items[index];
        internal List<T> Items { get; } = new List<T>();
        public bool Contains(T item) => Items.Contains(item);
        public void Add(T item) => Set(item, true);

        public void Clear()
        {
            if (Items.Count > 0)
            {
                Items.Clear();
                _Grid.OnSelectChange(typeof(T));
            }
        }

        internal void Set(T item, bool selected)
        {
            if (selected != Items.Contains(item))
            {
                if (selected)
                    Items.Add(item);
                else
                    Items.Remove(item);
                _Grid.OnSelectChange(typeof(T));
            }
        }
    }
}

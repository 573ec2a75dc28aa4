using System;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  /// <summary>
  /// Wraps one grid row; related rows, cells and bands are returned as fresh wrappers on each
  /// access.
  /// </summary>
  public class DataGridRow {
    private readonly UltraGridRow _Row;

    internal DataGridRow(UltraGridRow row) {
      _Row = row;
    }

    /// <summary>
    /// The key name of the band which the given row belongs to. 
    /// </summary>
    public string SectionName {
      get { return _Row.Band.Key; }
    }

    public DataGridCellList Cells {
      get { return new DataGridCellList(_Row.Cells); }      
    }

    public int Index {
      get { return _Row.Index; }
    }

    public int ListIndex {
      get { return _Row.ListIndex; }
    }

    public int VisibleIndex {
      get { return _Row.VisibleIndex; }
    }

    public object ListObject {
      get { return _Row.ListObject; }
    }

    public bool Selected {
      get { return _Row.Selected; }
      set { _Row.Selected = value; }
    }

    public string ToolTipText {
      get { return _Row.ToolTipText; }
      set
      {
        _Row.ToolTipText = value;
      }
    }
    
    /// <summary>
    /// If the row is a row that can be expanded, it returns or sets whether the row is expanded to see its child rows.
    /// </summary>
    public bool Expanded {
      get { return _Row.Expanded; }
      set { _Row.Expanded = value; }
    }

    /// <summary>
    /// If true, row can be expanded by user
    /// </summary>
    public bool IsExpandable {
      get { return _Row.IsExpandable; }
    }

    public bool IsExpanded {
      get { return _Row.IsExpanded; }
    }

    public bool Hidden {
      get { return _Row.Hidden; }
      set { _Row.Hidden = value; }
    }

    /// <summary>
    /// Child rows of a group-by row. NULL if the row is not a group-by row.
    /// </summary>
    public DataGridRowList ChildRows {
      get {
        var row = _Row as UltraGridGroupByRow;
        // Only group-by rows have child rows here; expandable child-band rows still return null.
        return row != null ? new DataGridRowList(row.Rows) : null;
      }
    }

    public bool IsFilteredOut {
      get { return _Row.IsFilteredOut; }
    }

    public bool IsDataRow {
      get { return _Row.IsDataRow; }
    }

    public bool IsGroupByRow {
      get { return _Row.IsGroupByRow; }
    }

    public bool IsFilterRow {
      get { return _Row.IsFilterRow; }
    }

    public bool IsSummaryRow {
      get { return _Row.IsSummaryRow; }
    }
    
    public bool DataChanged {
      get { return _Row.DataChanged; }
    }

    /// <summary>
    /// Returns the Key of the band this Row belongs to.
    /// </summary>
    public string BandKey {
      get { return _Row.Band.Key; }
    }

    /// <summary>  
    /// The row that contains the given row, if any.   
    /// </summary>  
    public DataGridRow ParentRow {
      // Null for top-level rows.
      get { return _Row.ParentRow != null ? new DataGridRow(_Row.ParentRow) : null; }
    }

    /// <summary>
    /// Collection of rows that this Row belongs to.
    /// </summary>
    public DataGridRowList ContainingList {
      // The collection this row lives in, which for a child row is a sibling list rather than the
      // grid's root rows.
      get { return new DataGridRowList(_Row.ParentCollection); }
    }

    /// <summary>
    /// A <see cref="DataGridBandList"/> of <see cref="DataGridBand"/>s describing child bands of this Row.    
    /// </summary>
    public DataGridBandList ChildBands {
      get { return new DataGridBandList(_Row.ChildBands); }
    }

    internal UltraGridRow GridRow {
      get { return _Row; }
    }

    public void RefreshFilters() {
      _Row.RefreshFilters();
    }

    public void RefreshSortPosition() {
      _Row.RefreshSortPosition();
    }

    public void Update() {
      _Row.Update();
    }

    public void ExpandAll() {
      _Row.ExpandAll();
    }

    public void CollapseAll() {
      _Row.CollapseAll();
    }
  }
}

/*
 * Wraps a grid rows collection as an enumerable list of DataGridRow. Every indexer read, and every
 * entry that CopyTo or VisibleDataRows produces, is a new wrapper. The list also offers
 * filtered-in counts, data reload, and expand or collapse of the wrapped rows.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  public class DataGridRowList : IEnumerable<DataGridRow>, IDataGridRowList {
    private readonly RowsCollection _Rows;

    internal DataGridRowList(RowsCollection rows) {
      _Rows = rows;
    }

    public DataGridRow this[int index] {
      get { return new DataGridRow(_Rows[index]); }
    }

    public int Count {
      get { return _Rows.Count; }
    }

    /// <summary>
    /// Returns the number of rows that are filtered in (displayed in the grid)
    /// </summary>
    public int VisibleRowCount {
      // Counts filtered-in rows, leaving out group-by rows, so group headers do not inflate the
      // count.
      get { return _Rows.FilteredInNonGroupByRowCount; }
    }

    public void Reload() {
        // ReloadData refreshes the rows from the data source.
        _Rows.Refresh( RefreshRow.ReloadData );
    }

    public DataGridRow[] VisibleDataRows
    {
      get
      {
        // The array is sized from the same filtered-in, non-group-by count that
        // GetFilteredInNonGroupByRows returns, and then filled in order.
        var rows = new DataGridRow[_Rows.FilteredInNonGroupByRowCount];
        UltraGridRow[] filteredIn = _Rows.GetFilteredInNonGroupByRows();
        for ( int i = 0; i < filteredIn.Length; i++ )
        {
          rows[i] = new DataGridRow(filteredIn[i]);
        }
        return rows;
      }
    }

    public void CopyTo(DataGridRow[] array, int index) {
      // The array must have room for Count items starting at index. Otherwise an index error is
      // thrown part-way, after earlier slots were already written.
      for (int i = 0; i < this.Count; i++)
        array[index + i] = new DataGridRow(_Rows[i]);
    }

    public void ExpandAll(bool recursive) {
      // An empty collection skips the call to the grid.
      if (Count <= 0) return;

      _Rows.ExpandAll(recursive);
    }

    public void CollapseAll(bool recursive) {
      if (Count <= 0) return;

      _Rows.CollapseAll(recursive);
    }

    public string BandKey
    {
      // Reads the key of the band that owns this collection.
      get { return _Rows.Band.Key; }
    }

    public IEnumerator<DataGridRow> GetEnumerator() {
      return new DataGridRowListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }
}

/*
 * Wraps the grid's selected-rows collection so selections can be read, copied and added through
 * DataGridRow. It implements IDataGridRowList, which lets it reuse DataGridRowListEnumerator.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  public class DataGridSelectedRowsList : IEnumerable<DataGridRow>, IDataGridRowList {
    private readonly SelectedRowsCollection _Rows;

    internal DataGridSelectedRowsList(SelectedRowsCollection rows) {
      _Rows = rows;
    }

    public DataGridRow this[int index] {
      get { return new DataGridRow(_Rows[index]); }
    }

    public void CopyTo(DataGridRow[] array, int index) {
      // The target array needs Count free slots from index. Each slot gets a new wrapper around
      // the selected row.
      for (int i = 0; i < this.Count; i++)
        array[index + i] = new DataGridRow(_Rows[i]);
    }

    public void Add(DataGridRow row) {
      // Unwraps the DataGridRow and adds the underlying grid row to the selection.
      _Rows.Add(row.GridRow);
    }

    public int Count {
      get { return _Rows.Count; }
    }

    public IEnumerator<DataGridRow> GetEnumerator() {
      // Enumeration reads this list's indexer and Count on every step.
      return new DataGridRowListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }
}

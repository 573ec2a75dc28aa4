/*
 * Exposes a row's cells as an enumerable list that can be read by position or by column key. Every
 * indexer read wraps the grid cell in a new DataGridCell.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  public class DataGridCellList : IEnumerable<DataGridCell>, IDataGridCellList {
    private readonly CellsCollection _Cells;

    internal DataGridCellList(CellsCollection cells) {
      _Cells = cells;
    }

    public DataGridCell this[int index] {
      get { return new DataGridCell(_Cells[index]); }
    }

    public DataGridCell this[string key] {
      get { return new DataGridCell(_Cells[key]); }
    }

    public int Count {
      get { return _Cells.Count; }
    }

    /// <summary>
    /// The string indexer does no existence check, so call this first when a key may be absent.
    /// </summary>
    public bool Contains(string key) {
      return _Cells.Exists(key);
    }

    public IEnumerator<DataGridCell> GetEnumerator() {
      // The enumerator reads through this list's indexer and Count.
      return new DataGridCellListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }
}

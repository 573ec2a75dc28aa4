/*
 * Steps through any IDataGridCellList by index. It starts at -1, so the first MoveNext moves to 0.
 * With Count 3, MoveNext returns true for 0, 1 and 2, and false at 3.
 */
using System.Collections;
using System.Collections.Generic;

namespace Basis.Windows.Forms.Browser {
  public class DataGridCellListEnumerator : IEnumerator<DataGridCell> {
    private readonly IDataGridCellList _Cells;
    private int _Current;

    internal DataGridCellListEnumerator(IDataGridCellList cells) {
      _Cells = cells;
      Reset();
    }

    public DataGridCell Current {
      // Reads the list live on each access, so changes made during enumeration show up.
      get { return _Cells[_Current]; }
    }

    public void Dispose() {}

    object IEnumerator.Current {
      get { return Current; }
    }

    public bool MoveNext() {
      _Current += 1;
      return _Current < _Cells.Count;
    }

    public void Reset() {
      _Current = -1;
    }
  }
}

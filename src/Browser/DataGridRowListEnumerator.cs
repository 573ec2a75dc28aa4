/*
 * Steps through any IDataGridRowList by index and is shared by the row list and the selected-rows
 * list. Reset sets -1, so the first MoveNext reaches 0. With Count 2, it returns true twice and
 * then false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Basis.Windows.Forms.Browser {
  public class DataGridRowListEnumerator : IEnumerator<DataGridRow> {
    private readonly IDataGridRowList _Rows;
    private int _Current;

    internal DataGridRowListEnumerator(IDataGridRowList rows) {
      _Rows = rows;
      Reset();
    }

    public DataGridRow Current {
      // Each access reads the list live and yields a new wrapper.
      get { return _Rows[_Current]; }
    }

    public void Dispose() {}

    object IEnumerator.Current {
      get { return Current; }
    }

    public bool MoveNext() {
      _Current += 1;
      return _Current < _Rows.Count;
    }

    public void Reset() {
      _Current = -1;
    }
  }
}

/*
 * Exposes a band's columns as an enumerable list that can be read by position or by key. Each read
 * wraps the grid column in a new DataGridColumn, so reads are not reference-equal.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  public class DataGridColumnList : IEnumerable<DataGridColumn>, IDataGridColumnList {
    private readonly ColumnsCollection _Columns;

    internal DataGridColumnList(ColumnsCollection columns) {
      _Columns = columns;
    }

    public DataGridColumn this[int index] {
      get { return new DataGridColumn(_Columns[index]); }
    }

    public DataGridColumn this[string key] {
      get { return new DataGridColumn(_Columns[key]); }
    }

    public int Count {
      get { return _Columns.Count; }
    }

    /// <summary>
    /// The key indexer has no guard of its own, so use this check before it when a key may be
    /// absent.
    /// </summary>
    public bool Contains(string key) {
      return _Columns.Exists(key);
    }

    public IEnumerator<DataGridColumn> GetEnumerator() {
      // Enumeration goes through a separate index-based enumerator that reads this list's indexer.
      return new DataGridColumnListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }
}

/*
 * Wraps a grid column and exposes its key, its header caption as Text, and its visibility.
 * GridColumn hands the underlying column back to code in the same assembly.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  public class DataGridColumn {
    private readonly UltraGridColumn _Column;

    internal DataGridColumn(UltraGridColumn column) {
      _Column = column;
    }

    public string Key {
      get { return _Column.Key; }
    }

    public string Text {
      get { return _Column.Header.Caption; }
    }

    public bool Visible {
      // Visible is the inverse of the column's Hidden flag.
      get { return !_Column.Hidden; }
    }

    internal UltraGridColumn GridColumn {
      get { return _Column; }
    }
  }
}

using System.ComponentModel;

namespace Basis.Windows.Forms.Browser {
  /// <summary>
  /// Abstract data source for a grid; subclasses supply the list name, column definitions and data.
  /// </summary>
  public abstract class DataGridSourceBase {
    public abstract string ListName { get; }

    public abstract ColumnDefinitionList GetColumns();
    public abstract object GetData();

    internal event ListChangedEventHandler ListChanged;
    protected void OnListChanged(ListChangedEventArgs e) {
      // Raised only when there are subscribers; no event fires when nothing is listening.
      if (ListChanged != null) ListChanged(this, e);
    }
  }
}

/*
 * Wraps one grid cell so callers can read and change its value, selection, tooltip and editability
 * without touching the grid library directly. Row and Column build a new wrapper on every read, so
 * two reads are never the same object and cannot be compared by reference. BeginEdit and EndEdit
 * go through the owning UltraGrid: the first activates the cell and enters edit mode, and the
 * second leaves edit mode and then refreshes the band's summaries.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  public class DataGridCell {
    private readonly UltraGridCell _Cell;

    internal DataGridCell(UltraGridCell cell) {
      _Cell = cell;
    }

    public DataGridRow Row {
      get { return new DataGridRow(_Cell.Row); }
    }

    public DataGridColumn Column {
      get { return new DataGridColumn(_Cell.Column); }
    }
    
    public object OriginalValue {
      get { return _Cell.OriginalValue; }
    }

    public bool Selected {
      get { return _Cell.Selected; }
      set { _Cell.Selected = value; }
    }

    public int SelLength {
      get { return _Cell.SelLength; }
      set { _Cell.SelLength = value; }
    }

    public int SelStart {
      get { return _Cell.SelStart; }
      set { _Cell.SelStart = value; }
    }

    public string SelText {
      get { return _Cell.SelText; }
      set { _Cell.SelText = value; }
    }

    public string Text {
      get { return _Cell.Text; }
    }

    public string ToolTipText {
      get { return _Cell.ToolTipText; }
      set
      {
        _Cell.ToolTipText = value;
      }
    }

    public virtual object Value {
      get { return _Cell.Value; }
      set
      {
        _Cell.Value = value;
      }
    }

    public object CurrentEditorValue {
      // Returns the value held by the resolved editor, which can differ from Value while an edit
      // has not yet been committed. It is null when no editor is resolved.
      get { return _Cell.EditorResolved != null ? _Cell.EditorResolved.Value : null; }
    }

    public bool IsInEditMode {
      get { return _Cell.IsInEditMode; }
    }

    public bool Editable {
      get
      {
          // Only AllowEdit counts as editable, so any other Activation value reads back as false.
          return _Cell.Activation == Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
      }
      // Setting false always picks Disabled, never a read-only activation.
      set { _Cell.Activation = value ? Activation.AllowEdit : Activation.Disabled; }
    }

    public void BeginEdit() {
      // The cell is activated first because EnterEditMode acts on the grid's active cell. If the
      // layout's grid is not an UltraGrid, activation is the only effect.
      _Cell.Activate();
      var grid = _Cell.Band.Layout.Grid as UltraGrid;
      if (grid != null)
        grid.PerformAction(UltraGridAction.EnterEditMode);
    }

    public void EndEdit() {
      var grid = _Cell.Band.Layout.Grid as UltraGrid;
      if (grid != null)
      {
          // ExitEditMode acts on the grid's active cell and commits its edit. It runs before the
          // summaries are refreshed, so the totals include the committed value.
          grid.PerformAction(UltraGridAction.ExitEditMode);

          // calculate summaries at the band level and at the grid summary row
          foreach (SummarySettings summarysetting in _Cell.Band.Summaries)
          {
              summarysetting.Refresh();
          }
          for (int i = 0; i < ((DisposableObjectCollectionBase)grid.Rows.SummaryValues).Count; i++)
          {
              object value = ((SummaryValue)((DisposableObjectCollectionBase)grid.Rows.SummaryValues).GetItem(i)).Value;
          }
      }
    }

    internal UltraGridCell GridCell {
      get { return _Cell; }
    }    
  }
}

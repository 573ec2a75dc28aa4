/*
 * Exposes a DataTable to the grid. Column definitions are built from the table's columns, and row
 * changes and deletions are passed on as list-change notices carrying the row's index.
 */
using System.ComponentModel;
using System.Data;

namespace Basis.Windows.Forms.Browser
{
	public class DataGridSourceTable : DataGridSourceBase
	{
		private readonly DataTable _DataTable;
		private readonly string _Listname;
		public DataGridSourceTable(DataTable datatable)
		{
			_DataTable = datatable;
			// The name is read once, so renaming the table later does not change ListName.
			_Listname = datatable.TableName;
			_DataTable.RowChanged += OnRowChanged;
			_DataTable.RowDeleted += OnRowDeleted;
		}
		public override string ListName => _Listname;
		public override ColumnDefinitionList GetColumns()
		{
			ColumnDefinitionList columns = new();
			foreach (DataColumn column in _DataTable.Columns)
			{
				ColumnDefinitionObject columnDefinition = new(column.ColumnName)
				{
					Text = column.Caption,
					DisplayIndex = columns.Count
				};
				// Type-dependent settings come from the column's data type.
				columnDefinition.PresetFromType(column.DataType);
				columns.Add(columnDefinition);
			}
			return columns;
		}
		public override object GetData()
		{
			return _DataTable;
		}
		private void OnRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// A row added to Rows is reported as added, once it has its position there.
			OnListChanged(new ListChangedEventArgs(e.Action == DataRowAction.Add ? ListChangedType.ItemAdded : ListChangedType.ItemChanged, _DataTable.Rows.IndexOf(e.Row)));
		}
		private void OnRowDeleted(object sender, DataRowChangeEventArgs e)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, _DataTable.Rows.IndexOf(e.Row)));
		}
	}
}

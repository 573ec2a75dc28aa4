using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Basis.Windows.Forms.Browser
{
	public class DataGridBand
	{
		private readonly UltraGridChildBand _Band;
		internal DataGridBand(UltraGridChildBand band)
		{
			_Band = band;
		}
		public string Key => _Band.Key;
		/// <summary>
		/// A new wrapper is created on every access; it is not cached.
		/// </summary>
		public DataGridRowList Rows => new DataGridRowList(_Band.Rows);
	}
	public class DataGridBandList : IEnumerable<DataGridBand>
	{
		private readonly ChildBandsCollection _Bands;
		internal DataGridBandList(ChildBandsCollection bands)
		{
			_Bands = bands;
		}
		public DataGridBand this[int index] => new(_Bands[index]);
		public DataGridBand this[string key] => new(_Bands[key]);
		public int Count
		{
			get
			{
				// A row with no child bands reports zero, so enumeration yields nothing instead of
				// throwing.
				if (_Bands != null)
				{
					return _Bands.Count;
				}
				return 0;
			}
		}
		/// <summary>
		/// False rather than an exception when there are no child bands.
		/// </summary>
		public bool Contains(string key) => _Bands != null && _Bands.Exists(key);
		public IEnumerator<DataGridBand> GetEnumerator()
		{
			return new DataGridBandListEnumerator(this);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
	public class DataGridBandListEnumerator : IEnumerator<DataGridBand>
	{
		private readonly DataGridBandList _Band;
		private int _Current;
		internal DataGridBandListEnumerator(DataGridBandList bands)
		{
			_Band = bands;
			Reset();
		}
		/// <summary>
		/// Each read builds a new wrapper through the list's indexer, so two reads of Current give
		/// equal data but different objects.
		/// </summary>
		public DataGridBand Current => _Band[_Current];
		public void Dispose()
		{
		}
		object IEnumerator.Current => Current;
		public bool MoveNext()
		{
			_Current++;
			return _Current < _Band.Count;
		}
		public void Reset()
		{
			// Starting before the first item lets the first MoveNext land on index 0.
			_Current = -1;
		}
	}
	public class DataGridSourceHierarchical : DataGridSourceBase
	{
		private readonly object _DataSource;
		public DataGridSourceHierarchical(int bandDepth, object dataSource)
		{
			BandDepth = bandDepth;
			_DataSource = dataSource;
		}
		/// <summary>
		/// The list name is whatever the data source's ToString returns.
		/// </summary>
		public override string ListName => _DataSource.ToString();
		/// <summary>
		/// Columns are not described for nested data; null is returned.
		/// </summary>
		public override ColumnDefinitionList GetColumns()
		{
			return null;
		}
		public override object GetData()
		{
			return _DataSource;
		}
		public int BandDepth { get; private set; }
	}
	public class DataGridSourceTable : DataGridSourceBase
	{
		private readonly DataTable _DataTable;
		private readonly string _Listname;
		public DataGridSourceTable(DataTable datatable)
		{
			_DataTable = datatable;
			// The name is captured once, so renaming the table later does not change ListName.
			_Listname = datatable.TableName;
			// These subscriptions turn table edits into ListChanged notifications carrying the
			// row's position in Rows.
			_DataTable.RowChanged += OnRowChanged;
			_DataTable.RowDeleted += OnRowDeleted;
		}
		public override string ListName => _Listname;
		public override ColumnDefinitionList GetColumns()
		{
			ColumnDefinitionList columns = new();
			foreach (DataColumn column in _DataTable.Columns)
			{
				ColumnDefinitionObject coldef = new(column.ColumnName)
				{
					Text = column.Caption,
					DisplayIndex = columns.Count
				};
				coldef.PresetFromType(column.DataType);
				columns.Add(coldef);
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

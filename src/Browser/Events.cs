/*
 * Event argument types for the browser grid. Layout initialization carries the band list and a
 * view handler that a handler can set. The cell and row events each wrap a single cell or row. The
 * before-update event also carries the proposed value and lets a handler cancel the change.
 */
namespace Basis.Windows.Forms.Browser
{
	using System;

	public class InitializeLayoutEventArgs : EventArgs
	{
		public InitializeLayoutEventArgs(BandObjectList bands)
		{
			Bands = bands;
		}
		/// <summary>
		/// Unlike Bands, this has a public setter, so a handler can hand a view handler back to the
		/// code that raised the event.
		/// </summary>
		public ViewHandlerBase ViewHandler { get; set; }

		public BandObjectList Bands { get; private set; }
	}

	public class DataGridInitializeRowEventArgs : DataGridRowEventArgs
	{
		public DataGridInitializeRowEventArgs(DataGridRow row) : base(row)
		{
		}
	}

	public class BeforeUpdateDataGridCellEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly DataGridCell _Cell;
		private readonly object _NewValue;

		public BeforeUpdateDataGridCellEventArgs(DataGridCell cell, object newValue)
		{
			_Cell = cell;
			_NewValue = newValue;
		}
		public DataGridCell Cell
		{
			get { return _Cell; }
		}

		public object NewValue
		{
			get { return _NewValue; }
		}
	}

	public class DataGridCellEventArgs : EventArgs
	{
		private readonly DataGridCell _Cell;

		public DataGridCellEventArgs(DataGridCell cell)
		{
			_Cell = cell;
		}
		public DataGridCell Cell
		{
			get { return _Cell; }
		}
	}

	public class DataGridCellErrorEventArgs : DataGridCellEventArgs
	{
		public DataGridCellErrorEventArgs(DataGridCell cell) : base(cell)
		{
			// Starts false, so a handler must opt in to raising the error. The other two flags
			// default to false.
			RaiseErrorEvent = false;
		}

		public bool RaiseErrorEvent { get; set; }

		public bool RestoreOriginalValue { get; set; }

		public bool StayInEditMode { get; set; }
	}

	public class DataGridRowEventArgs : EventArgs
	{
		private readonly DataGridRow _Row;
		public DataGridRowEventArgs(DataGridRow row)
		{
			_Row = row;
		}
		public DataGridRow Row
		{
			get { return _Row; }
		}
	}
}

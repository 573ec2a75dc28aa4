/*
 * Walks a DataGridBandList by index, reading each band through the list's indexer.
 */
using System.Collections;
using System.Collections.Generic;

namespace Basis.Windows.Forms.Browser
{
	public class DataGridBandListEnumerator : IEnumerator<DataGridBand>
	{
		private readonly DataGridBandList _Band;
		private int _Current;
		internal DataGridBandListEnumerator(DataGridBandList bands)
		{
			_Band = bands;
			Reset();
		}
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
			// Starts before the first band; MoveNext increments first, so an empty list ends on
			// the first call.
			_Current = -1;
		}
	}
}

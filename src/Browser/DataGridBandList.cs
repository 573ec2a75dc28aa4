/*
 * Wraps a grid's child bands as an enumerable list; each indexer read builds a new DataGridBand
 * wrapper.
 */
using Infragistics.Win.UltraWinGrid;
using System.Collections;
using System.Collections.Generic;

namespace Basis.Windows.Forms.Browser
{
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
				// With no band collection the list reads as empty, and Contains answers false.
				if (_Bands != null)
				{
					return _Bands.Count;
				}
				return 0;
			}
		}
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
}

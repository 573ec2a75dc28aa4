/*
 * Wraps one grid child band, giving its key and, through a new wrapper on each read, its rows.
 */
using Infragistics.Win.UltraWinGrid;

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
		public DataGridRowList Rows => new DataGridRowList(_Band.Rows);
	}
}

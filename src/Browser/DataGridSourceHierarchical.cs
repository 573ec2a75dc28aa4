/*
 * Passes any data object to the grid together with a band depth; its list name is the object's
 * ToString text.
 */
namespace Basis.Windows.Forms.Browser
{
	public class DataGridSourceHierarchical : DataGridSourceBase
	{
		private readonly object _DataSource;
		public DataGridSourceHierarchical(int bandDepth, object dataSource)
		{
			BandDepth = bandDepth;
			_DataSource = dataSource;
		}
		public override string ListName => _DataSource.ToString();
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
}

namespace Basis.Windows.Forms.Browser
{
	using System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// Provides the interface for objects being used to 
	/// retrieve the source data for a datagridview.
	/// </summary>
	public abstract class DataGridSourceBase
	{
		/// <summary>
		/// Raised with this source as sender; subclasses forward changes from their underlying list
		/// through OnListChanged.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Gets the List Name for this source
        /// </summary>
        public abstract string ListName { get; }

        /// <summary>
		/// Gets the columns defined for this data grid source.
		/// </summary>
		/// <returns>The <see cref="ColumnDefinitionList"/> containeren for the 
		/// columns that this data grid datasource contains.</returns>
		public abstract ColumnDefinitionList GetColumns();

		/// <summary>
		/// Gets the <see cref="IListSource"/> that contains the data 
		/// for this datagrid.
		/// </summary>
		/// <returns></returns>
		public abstract object GetData();

		/// <summary>
		/// Raises the <see cref="DataGridSourceBase.ListChanged"/> notification event.
		/// </summary>
		/// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			// Without handlers the event is null, so raising it unchecked would throw.
			if (ListChanged != null)
			{
				ListChanged(this, e);
			}
		}
	}
}

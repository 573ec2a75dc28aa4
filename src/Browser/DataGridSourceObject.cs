namespace Basis.Windows.Forms.Browser
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Wraps any object or list in a BindingSource and builds column definitions from its item
	/// properties.
	/// </summary>
	public class DataGridSourceObject : DataGridSourceBase
	{
		private readonly BindingSource _Source;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridSourceObject"/> class.
		/// </summary>
		/// <param name="datasource">The datasource.</param>
		public DataGridSourceObject(object datasource)
		{
			// A null data member binds to the data source itself rather than to one of its
			// properties.
			_Source = new BindingSource(datasource, null);
			// Method-group overload resolution picks the private (sender, e) handler, which
			// re-raises the change through the base event.
			_Source.ListChanged += OnListChanged;
		}

        /// <summary>
        /// Gets the List Name for this source
        /// </summary>
        public override string ListName
        {
            get
            {
                return _Source.GetListName(null);
            }
        }

        /// <summary>
        /// Gets the columns defined for this data grid source.
        /// </summary>
        /// <returns>
        /// The <see cref="ColumnDefinitionList"/> containeren for the
        /// columns that this data grid datasource contains.
        /// </returns>
        public override ColumnDefinitionList GetColumns()
		{
			var properties = _Source.GetItemProperties(null);
			var columns = new ColumnDefinitionList();

			foreach (PropertyDescriptor property in properties)
			{
				// The property name becomes the column key; the display name is only the header
				// text.
				var column = new ColumnDefinitionObject(property.Name);
				// Default display order follows property order, so the first column gets index 0,
				// the second 1.
				column.DisplayIndex = columns.Count;
				column.Text = property.DisplayName;
				column.PresetFromType(property.PropertyType);

				if (property.Attributes.Count > 0)
				{
					foreach (var attribute in property.Attributes)
					{
						if (attribute is ColumnWidthAttribute)
						{
							column.Width = ((ColumnWidthAttribute)attribute).Width;
						}
						else if (attribute is ColumnVisiblePositionAttribute)
						{
							// A visible-position attribute overrides the sequential index, so two
							// columns can end up with the same index.
							column.DisplayIndex = ((ColumnVisiblePositionAttribute)attribute).Index;
						}
					}
				}
				columns.Add(column);
			}
			return columns;
		}

		/// <summary>
		/// Gets the <see cref="BindingSource"/> that contains the data 
		/// for this datagrid.
		/// </summary>
		/// <returns></returns>
		public override object GetData()
		{
			return _Source;
		}

		/// <summary>
		/// Forwards BindingSource changes so subscribers see this source as the sender.
		/// </summary>
		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			OnListChanged(e);
		}
	}
}

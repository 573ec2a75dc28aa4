namespace Basis.Windows.Forms.Browser
{
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlClient;
    using System.ComponentModel;

	/// <summary>
	/// Loads a SQL Server query into a DataTable once and reports row changes as list change
	/// notifications.
	/// </summary>
	public class DataGridSourceSql : DataGridSourceBase
	{
		private readonly CommandType _CommandType;
		private DataTable _DataTable;
		private DbCommand _Command;
		private readonly DbParameter[] _Parameters;
		private SqlConnection _Connection;
		private readonly string _ConnectionString;
		private readonly string _Sql;
        private readonly string _Listname;
		private int _CommandTimeout;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridSourceSql"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="type">The type.</param>
		/// <param name="parameters">The parameters.</param>
		public DataGridSourceSql(string connectionString, string sql, CommandType type, DbParameter[] parameters)
		{
		    // This overload alone sets a command type and parameters; the other constructors
		    // always use text commands.
		    _Listname = "DataTable";
			_ConnectionString = connectionString;
			_Sql = sql;
			_CommandType = type;
			_Parameters = parameters;
		}

        /// <summary>
        /// Creates a DataGridSourceSql object
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="sql"></param>
        /// <param name="listname"></param>
        public DataGridSourceSql(string connectionString, string sql, string listname) 
            : this(connectionString, sql)
        {
            // Runs after the two-argument constructor, so the listname replaces its default.
            _Listname = listname;
        }
		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridSourceSql"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="sql">The SQL.</param>
		public DataGridSourceSql(string connectionString, string sql)
		{
			_ConnectionString = connectionString;
			_Sql = sql;
            _Listname = "DataTable";
			_CommandType = CommandType.Text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridSourceSql"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="sql">The SQL.</param>
		public DataGridSourceSql(string connectionString, string sql, int commandtimeout) 
		{
			_ConnectionString = connectionString;
			_Sql = sql;
            _Listname = "DataTable";
			_CommandType = CommandType.Text;
			// Zero or negative timeouts are ignored, leaving the command's own default timeout.
			_CommandTimeout = 0;
			if (commandtimeout > 0)
			{
				_CommandTimeout = commandtimeout;
			}
		} 

		private DbCommand Command
		{
			get
			{
				if (_Command == null)
				{
					// Built once and reused, so parameters are added to the command only the first
					// time.
					_Command = new SqlCommand(Sql, Connection) { CommandType = _CommandType};
					
					if (_Parameters != null && _Parameters.Length > 0)
					{
						_Command.Parameters.AddRange(_Parameters);
					}
				}
				// Applied on every access, although the value never changes after construction.
				if(_CommandTimeout > 0)
				{
					_Command.CommandTimeout = _CommandTimeout;
				}
				return _Command;
			}
		}

		private SqlConnection Connection
		{
			get
			{
				if (_Connection == null)
				{
					_Connection = new SqlConnection(ConnectionString);
				}
				return _Connection;
			}
		}

		private string ConnectionString
		{
			get { return _ConnectionString; }
		}

		private string Sql
		{
			get { return _Sql; }
		}

        /// <summary>
        /// Gets the List Name for this source
        /// </summary>
        public override string ListName
        {
            get 
            {
                return _Listname;
            }
        }
		/// <summary>
		/// Gets the columns defined for this data grid source.
		/// </summary>
		/// <returns>The <see cref="ColumnDefinitionList"/> containeren for the 
		/// columns that this data grid datasource contains.</returns>
		public override ColumnDefinitionList GetColumns()
		{
			// Without SQL or a connection string no columns are produced and the result is null
			// rather than an empty list.
			if (!string.IsNullOrEmpty(Sql) && !string.IsNullOrEmpty(ConnectionString))
			{
				try
				{
					var columns = new ColumnDefinitionList();
					// Opened explicitly because ExecuteReader requires an open connection; the
					// finally block always closes it again.
					Connection.Open();
					// SchemaOnly returns the column names and types without fetching any rows.
					using (var reader = Command.ExecuteReader(CommandBehavior.SchemaOnly))
					{
						if (reader.FieldCount > 0)
						{
							for (var i = 0; i < reader.FieldCount; i++)
							{
								var column = new ColumnDefinitionObject(reader.GetName(i))
                                    {
                                        DisplayIndex = columns.Count
                                    };
								// Query results carry no display names, so the header repeats the
								// column name.
								column.Text = column.Key;

								column.PresetFromType(reader.GetFieldType(i));

								columns.Add(column);
							}
						}
					}
					return columns;
				}
				finally
				{
					Connection.Close();
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the <see cref="DataTable"/> that contains the data 
		/// for this datagrid.
		/// </summary>
		/// <returns></returns>
		public override object GetData()
		{
			// Data is fetched only once; later calls return the cached table, even if the query
			// would now return other rows.
			if (_DataTable == null)
			{
				if (!string.IsNullOrEmpty(Sql) && !string.IsNullOrEmpty(ConnectionString))
				{
					try
					{
						var dataAdapter = new SqlDataAdapter(
											Command as SqlCommand);
                        _DataTable = new DataTable(ListName);
						// Fill opens and closes the connection itself when it is closed; the
						// finally block covers the case where it stayed open.
						dataAdapter.Fill(_DataTable);

						// Handlers are attached after Fill so that loading the rows raises no
						// change notifications.
						_DataTable.RowChanged += OnRowChanged;
						_DataTable.RowDeleted += OnRowDeleted;
					}
					finally
					{
						Connection.Close();
					}
				}
			}

			return _DataTable;
		}

		private void OnRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// A row added to Rows is reported as added, once it has its position there.
			OnListChanged(new ListChangedEventArgs(
								e.Action == DataRowAction.Add ? ListChangedType.ItemAdded : ListChangedType.ItemChanged, _DataTable.Rows.IndexOf(e.Row)));
		}

		private void OnRowDeleted(object sender, DataRowChangeEventArgs e)
		{
			// A deleted row can still be located in Rows until changes are accepted, so IndexOf
			// still finds it.
			OnListChanged(new ListChangedEventArgs(
							  ListChangedType.ItemDeleted, _DataTable.Rows.IndexOf(e.Row)));
		}
	}
}

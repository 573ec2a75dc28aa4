/*
 * Stores saved grid views in SQL Server through stored procedures on one lazily created
 * connection. Populate reads the views for this employee and program key into the inherited list;
 * if the table or read procedure is missing, it runs InsertTable to create them. Persist saves a
 * view and takes its identity from the procedure's return value, and Delete removes a view by
 * identity. Persist and Delete report any failure as false, while Populate rethrows errors other
 * than a missing schema.
 */
namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public partial class ViewHandlerSql : ViewHandlerBase
    {
        /// <summary>
        /// Created on the first read of Connection and reused by every command after that.
        /// </summary>
        private SqlConnection _Connection;
        private readonly string _ConnectionString;

        public ViewHandlerSql(int employeeId, string programKey, string connectionString) : base(employeeId, programKey)
        {
            this._ConnectionString = connectionString;
        }

        public override bool Delete(ViewObject view)
        {
            bool deleted = false;
            try
            {
                SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("Id", view.Identity) };
                // Any nonzero count, including -1, counts as deleted. Zero rows or any exception
                // leaves the result false.
                deleted = Convert.ToInt32(this.ExecuteNonQuery("SYS_BrowserView_Delete", parameters)) != 0;
            }
            catch (Exception)
            {
            }
            return deleted;
        }

        public override bool Persist(ViewObject view)
        {
            bool persisted = false;
            try
            {
                // Stamps the view with this handler's program key, the employee as updater and the
                // current time before saving. These values stay set even if the call then fails.
                view.Key = this.ProgramKey;
                view.Updated = this.EmployeeId;
                view.UpdatedOn = DateTime.Now;
                // Reading Configuration here serializes the view's bands and PersistFilters to
                // XML. The last parameter has no value and only receives the procedure's RETURN
                // value.
                SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("Id", view.Identity), new SqlParameter("EmployeeId", view.EmployeeId), new SqlParameter("ProgramKey", view.Key), new SqlParameter("Name", view.Name), new SqlParameter("Configuration", view.Configuration), new SqlParameter("ReturnValue", null) };
                parameters[parameters.Length - 1].Direction = ParameterDirection.ReturnValue;
                this.ExecuteQuery("SYS_BrowserView_Persist", parameters);
                // The returned integer becomes the view's identity, so a new view gets its
                // database key here.
                view.Identity = Convert.ToInt32(parameters[parameters.Length - 1].Value);
                persisted = true;
            }
            catch (Exception)
            {
            }
            return persisted;
        }

        public override void Populate()
        {
            try
            {
                // Opened here because ExecuteReader needs an open connection. The CloseConnection
                // behaviour closes it when the reader closes, and finally closes it in any case.
                this.Connection.Open();
                SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("EmployeeId", this.EmployeeId), new SqlParameter("ProgramKey", this.ProgramKey) };
                SqlDataReader reader = this.ExecuteReader(SqlText, parameters);
                while (reader.Read())
                {
                    // Columns are read by position: 2 is the key, 3 the name and 4 the
                    // configuration, and GetString throws on NULL. Setting Configuration parses
                    // the XML and merges it into the new view's empty Bands.
                    ViewObject item = new ViewObject {
                        Key = reader.GetString(2),
                        Name = reader.GetString(3),
                        Configuration = reader.GetString(4)
                    };
                    // Column 0 is the identity and column 1 the owning employee. A NULL owner
                    // leaves EmployeeId null, which ViewType reports as Public.
                    if (!reader.IsDBNull(0))
                    {
                        item.Identity = reader.GetInt32(0);
                    }
                    if (!reader.IsDBNull(1))
                    {
                        item.EmployeeId = reader.GetInt32(1);
                    }
                    // Rows are appended to the existing list, which is not cleared first.
                    base.Views.Add(item);
                }
            }
            catch (Exception exception)
            {
                // SQL Server's message texts for a missing table or procedure trigger schema
                // creation (Mono's client repeats the text, so only the start is compared); any
                // other error is rethrown.
                if (exception.Message.StartsWith("Invalid object name 'BrowserViews'.") || exception.Message.StartsWith("Could not find stored procedure 'SYS_BrowserViews_Get'."))
                {
                    // InsertTable opens the connection itself, and SqlConnection.Open throws if
                    // the connection is already open, so it is closed first. No views are read
                    // after the schema is created.
                    this.Connection.Close();
                    this.InsertTable();
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                this.Connection.Close();
            }
        }

        private string ConnectionString =>
            this._ConnectionString;

        /// <summary>
        /// One SqlConnection per handler, built from the constructor's connection string on first
        /// access.
        /// </summary>
        private SqlConnection Connection
        {
            get
            {
                if (this._Connection == null)
                {
                    this._Connection = new SqlConnection(this.ConnectionString);
                }
                return this._Connection;
            }
        }

        /// <summary>
        /// Name of the read procedure; it matches the name checked in Populate's error handling.
        /// </summary>
        private static string SqlText =>
            "SYS_BrowserViews_Get";
    }
}

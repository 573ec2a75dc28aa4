/*
 * Runs a stored procedure on the shared connection and returns its reader. The connection must
 * already be open, and closing the reader also closes the connection.
 */
namespace Basis.Windows.Forms.Browser
{
    using System.Data;
    using System.Data.SqlClient;

    public partial class ViewHandlerSql
    {
        private SqlDataReader ExecuteReader(string query, params SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(query, this.Connection);
            if ((parameters != null) && (parameters.Length > 0))
            {
                command.Parameters.AddRange(parameters);
            }
            command.CommandType = CommandType.StoredProcedure;
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }
    }
}

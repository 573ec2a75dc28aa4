/*
 * Wraps single commands on the shared, lazily created connection. The transaction overload runs
 * raw SQL text on an already open connection and leaves opening and closing to the caller. The
 * parameter overloads call stored procedures, opening the connection first and closing it in
 * finally, so they must not be called while it is already open.
 */
namespace Basis.Windows.Forms.Browser
{
    using System.Data;
    using System.Data.SqlClient;

    public partial class ViewHandlerSql
    {
        private void ExecuteQuery(string query, SqlTransaction transaction)
        {
            // CommandType stays Text, so query runs as a SQL batch. A command on a connection with
            // a pending transaction must carry that transaction or SqlClient rejects it.
            new SqlCommand(query, this.Connection) { Transaction = transaction }.ExecuteNonQuery();
        }

        private void ExecuteQuery(string query, params SqlParameter[] parameters)
        {
            try
            {
                this.Connection.Open();
                SqlCommand command = new SqlCommand(query, this.Connection);
                if ((parameters != null) && (parameters.Length > 0))
                {
                    command.Parameters.AddRange(parameters);
                }
                command.CommandType = CommandType.StoredProcedure;
                // The scalar result is discarded. Callers read output or return-value parameters
                // from their own array after this returns.
                command.ExecuteScalar();
            }
            finally
            {
                this.Connection.Close();
            }
        }

        private object ExecuteNonQuery(string query, params SqlParameter[] parameters)
        {
            try
            {
                this.Connection.Open();
                SqlCommand command = new SqlCommand(query, this.Connection);
                if ((parameters != null) && (parameters.Length > 0))
                {
                    command.Parameters.AddRange(parameters);
                }
                command.CommandType = CommandType.StoredProcedure;
                // Returns the affected-row count boxed as object; Delete converts it back to int.
                return command.ExecuteNonQuery();
            }
            finally
            {
                this.Connection.Close();
            }
        }
    }
}

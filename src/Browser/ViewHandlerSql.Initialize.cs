/*
 * Creates the view storage schema by running a SQL script embedded as an assembly resource. The
 * script runs batch by batch inside one transaction on the shared connection.
 */
namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Reflection;

    public partial class ViewHandlerSql
    {
        private void InsertTable()
        {
            string script;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // If the resource is missing, the stream is null and the StreamReader throws before
            // the connection opens.
            using (Stream stream = executingAssembly.GetManifestResourceStream("Basis.Windows.Forms.Browser.sql"))
            {
                script = new StreamReader(stream).ReadToEnd();
            }
            this.Connection.Open();
            // A GUID string has 36 characters. Taking the first 32 keeps the name within SQL
            // Server's 32-character limit for transaction names.
            string transactionName = Guid.NewGuid().ToString().Substring(0, 32);
            SqlTransaction transaction = this.Connection.BeginTransaction(transactionName);
            try
            {
                // The script is split on GO lines with CRLF endings, so "A\r\nGO\r\nB" runs as two
                // batches, A and B, and empty pieces are dropped. GO is a client-side batch
                // separator, not T-SQL, so it must never reach the server.
                foreach (string query in script.Split(new string[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    this.ExecuteQuery(query, transaction);
                }
                transaction.Commit();
            }
            catch (Exception)
            {
                // Any failed batch rolls back all batches. The exception is not rethrown.
                transaction.Rollback(transactionName);
            }
            finally
            {
                // Closed on every path so a later Open does not find the connection already open.
                this.Connection.Close();
            }
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Basis.Windows.Forms.Browser;
using Basis.Windows.Forms.Commands;
using SqlServerStandIn;
using Xunit;
using DataGridView = Basis.Windows.Forms.Browser.DataGridView;
using SWF = System.Windows.Forms;

namespace Basis.Windows.Forms.Tests
{
    /// <summary>DataGridSourceSql and ViewHandlerSql against the SQL Server stand-in, one fresh server per test.</summary>
    public class SqlTests : IDisposable
    {
        private const string Query = "SELECT Id, Name, Amount, Due FROM Orders ORDER BY Id";
        /// <summary>
        /// Started when the instance is built, which is once per test. The connection string reads
        /// the server's actual port back from Port.
        /// </summary>
        private readonly Server _Server = Server.Start(0);

        /// <summary>
        /// Built from the port, so each test talks only to its own server.
        /// </summary>
        private string ConnectionString => "Server=127.0.0.1," + _Server.Port + ";User Id=sa;Password=x;";

        public void Dispose() => _Server.Stop();

        private object Execute(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                // ExecuteScalar gives the first column of the first row. A statement that returns
                // no rows gives null. The connection closes after every call.
                return new SqlCommand(sql, connection).ExecuteScalar();
            }
        }

        private void CreateOrders()
        {
            Execute("CREATE TABLE Orders (Id int NOT NULL, Name nvarchar(50), Amount decimal(10,2), Due datetime)");
            // With the rows ordered by Id, row index 1 is Id 2, 'Birne'. The assertions below rely
            // on this.
            Execute("INSERT INTO Orders (Id, Name, Amount, Due) VALUES (1, 'Apfel', 2.50, '2024-01-02'), (2, 'Birne', 3.75, '2024-02-03')");
        }

        private ViewObject[] Stored(int employeeId)
        {
            // A new handler for every read, so the result comes from the database and not from a
            // list kept by an earlier handler. Populate has to run before Views is read.
            var handler = new ViewHandlerSql(employeeId, "Orders", ConnectionString);
            handler.Populate();
            return handler.Views.ToArray();
        }

        [Fact]
        public void Query_GivesColumnsRowsAndGridRows()
        {
            CreateOrders();
            var source = new DataGridSourceSql(ConnectionString, Query, "Orders");

            var columns = source.GetColumns();
            var table = (DataTable)source.GetData();

            Assert.Equal(new[] { "Id", "Name", "Amount", "Due" }, columns.Select(c => c.Key));
            // Column types are compared by full type name because GetColumns reports Type as a
            // string.
            Assert.Equal(new[] { typeof(int), typeof(string), typeof(decimal), typeof(DateTime) }.Select(t => t.FullName), columns.Select(c => c.Type));
            Assert.Equal("Orders", table.TableName);
            Assert.Equal(new object[] { 2, "Birne", 3.75m, new DateTime(2024, 2, 3) }, table.Rows[1].ItemArray);

            var grid = DataGridViewTests.Show(out var form);
            using (form)
            {
                grid.DataSource = new DataGridSourceSql(ConnectionString, Query, "Orders");
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Birne", grid.Rows[1].Cells["Name"].Value);
            }
        }

        [Fact]
        public void Query_ReportsAnAddedRowOnceWithItsIndex()
        {
            CreateOrders();
            var source = new DataGridSourceSql(ConnectionString, Query, "Orders");
            var table = (DataTable)source.GetData();
            var changes = new System.Collections.Generic.List<string>();
            source.ListChanged += (s, e) => changes.Add(e.ListChangedType + " " + e.NewIndex);

            // NewRow alone does not put the row into the table. Only Rows.Add does, so exactly one
            // ItemAdded is expected, at index 2 after the two seeded rows.
            table.NewRow();
            table.Rows.Add(3, "Kiwi", 1m, DateTime.Today);

            Assert.Equal(new[] { "ItemAdded 2" }, changes);
        }

        [Theory]
        [InlineData(true, "")]
        [InlineData(false, Query)]
        public void Query_WithoutSqlOrConnectionString_GivesNoColumns(bool connected, string sql)
        {
            // One case has a connection but empty SQL, the other has SQL but an empty connection
            // string. Both must yield null columns and null data instead of failing.
            var source = new DataGridSourceSql(connected ? ConnectionString : "", sql);

            Assert.Null(source.GetColumns());
            Assert.Null(source.GetData());
        }

        [Fact]
        public void Views_AreCreatedStoredUpdatedAndDeleted()
        {
            Assert.Empty(Stored(5));
            Assert.Equal(0, Convert.ToInt32(Execute("SELECT COUNT(*) FROM BrowserViews")));

            var handler = new ViewHandlerSql(5, "Orders", ConnectionString);
            var view = new ViewObject { Name = "Meine", EmployeeId = 5, PersistFilters = true };
            Assert.True(handler.Persist(view));
            Assert.NotNull(view.Identity);
            // A view for employee 6 and one with no employee. Stored(5) returns only "Alle" and
            // "Meine", so views without an employee are shared and other employees' views stay
            // hidden.
            Assert.True(handler.Persist(new ViewObject { Name = "Fremde", EmployeeId = 6 }));
            Assert.True(handler.Persist(new ViewObject { Name = "Alle" }));

            Assert.Equal(new[] { "Alle", "Meine" }, Stored(5).Select(v => v.Name));
            var read = Stored(5)[1];
            Assert.Equal(new object[] { view.Identity, 5, "Orders", "Meine", true }, new object[] { read.Identity, read.EmployeeId, read.Key, read.Name, read.PersistFilters });

            view.Name = "Neu";
            // Persisting the same object again keeps its Identity and renames the stored row
            // instead of inserting a second one.
            Assert.True(handler.Persist(view));
            read = Stored(5)[1];
            Assert.Equal(new object[] { view.Identity, "Neu" }, new object[] { read.Identity, read.Name });

            Assert.True(handler.Delete(view));
            // The row is already gone, so a second Delete reports false.
            Assert.False(handler.Delete(view));
            Assert.Equal("Alle", Stored(5).Single().Name);
        }

        private DataGridView ShowOrders(out SWF.Form form)
        {
            CreateOrders();
            // The layout hook gives the grid a view handler for employee 5 and key "Orders", so
            // the save commands write to this test's server.
            var grid = DataGridViewTests.Show(out form, g => g.InitializeLayout += (s, e) => e.ViewHandler = new ViewHandlerSql(5, "Orders", ConnectionString));
            grid.DataSource = new DataGridSourceSql(ConnectionString, Query, "Orders");
            return grid;
        }

        private static void SaveView(DataGridView grid, string name)
        {
            // Runs the save command and fills the dialog it opens. The name goes into its only
            // TextBox, then the first item of its only ToolStrip is clicked.
            DataGridViewTests.Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_SAVECONFIG).Execute(), dialog =>
            {
                dialog.Controls.OfType<SWF.TextBox>().Single().Text = name;
                dialog.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
            });
        }

        [Fact]
        public void SaveView_FromTheGridStoresTheEmployeesViewAndOverwritesItInPlace()
        {
            var grid = ShowOrders(out var form);
            using (form)
            {
                grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Width = 222;
                SaveView(grid, "Meine");
                grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Width = 300;
                // Saved again under the same name. The single stored view with width 300 shows
                // that it was overwritten, not duplicated.
                SaveView(grid, "Meine");
            }

            var read = Stored(5).Single();
            Assert.Equal(new object[] { "Meine", 5 }, new object[] { read.Name, read.EmployeeId });
            Assert.Equal(300, read.Bands[0].Columns["Name"].Width);
        }

        [Fact]
        public void ConfigurationDialog_CancelLeavesTheStoredViewAsItWas()
        {
            var grid = ShowOrders(out var form);
            using (form)
            {
                grid.UltraGrid.DisplayLayout.Bands[0].Columns["Amount"].Hidden = true;
                SaveView(grid, "Alle Artikel");
                ((CommandButton)grid.DefaultCommands.Find("View")).Commands.OfType<CommandButton>().Single(c => c.Text == "Alle Artikel").Execute();
                // The grid is reset before the configuration dialog is opened and cancelled. The
                // stored view must still have Amount hidden.
                grid.DefaultCommands.Find(DataGridCommandKeys.CMD_RESETCONFIG).Execute();

                DataGridViewTests.Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_CONFIG).Execute(),
                    dialog => ((ToolStrip)dialog.Controls.Find("toolStrip", true).Single()).Items["btnCancel"].PerformClick());
            }

            Assert.False(Stored(5).Single().Bands[0].Columns["Amount"].Visible);
        }
    }
}

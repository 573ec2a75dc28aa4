/*
 * Tests the grid model layer that sits between data sources and an UltraGrid. DataGridSourceObject
 * and DataGridSourceTable supply column presets and change events, and BandObject columns push
 * their settings onto grid columns through SetStyle and read them back with GetStyle. Column
 * filter text becomes grid filter conditions, and summaries become footer values. Views are saved
 * to XML and merged back against the source's original columns. Table supplies the shared Orders
 * data, Bind wires it to a grid, and Ids reduces rows to a comma-joined idOrder string for compact
 * assertions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Basis.Windows.Forms.Browser;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class GridModelTests
    {
        /// <summary>
        /// Each column has a different type. Row 4's null Name drives the "-" and "+" filter cases,
        /// and dates spanning 2019 to 2021 serve the partial-date filters.
        /// </summary>
        internal static DataTable Table()
        {
            var table = new DataTable("Orders");
            table.Columns.Add("idOrder", typeof(int));
            table.Columns.Add("Name", typeof(string)).Caption = "Bezeichnung";
            table.Columns.Add("Amount", typeof(int));
            table.Columns.Add("Price", typeof(double));
            table.Columns.Add("Total", typeof(decimal));
            table.Columns.Add("Date", typeof(DateTime));
            table.Columns.Add("Done", typeof(bool));
            table.Rows.Add(1, "Apfel", 5, 5.5, 10.5m, new DateTime(2019, 12, 24), true);
            table.Rows.Add(2, "Birne", 10, 10.0, 20m, new DateTime(2020, 2, 10), false);
            table.Rows.Add(3, "Banane", 15, 2.25, 30m, new DateTime(2020, 3, 15), true);
            table.Rows.Add(4, null, 20, 7.0, 40m, new DateTime(2021, 1, 1), false);
            return table;
        }

        /// <summary>Joins source, band and grid as DataGridView does for a flat source.</summary>
        private static (UltraGrid Grid, BandObject Band) Bind(DataTable table, Action<ColumnDefinitionList> define = null)
        {
            var source = new DataGridSourceObject(table);
            var band = new BandObject { Key = source.ListName, OriginalColumns = source.GetColumns() };
            // The callback edits the column presets before SetStyle runs, so its changes
            // (summaries, a header image) show up on the grid.
            define?.Invoke(band.OriginalColumns);
            var grid = new UltraGrid();
            grid.DataSource = source.GetData();
            foreach (var column in band.Columns)
            {
                // Each band column's settings go onto the grid column with the same key, in the
                // grid band named after the source's list name.
                column.SetStyle(grid.DisplayLayout.Bands[band.Key].Columns[column.Key]);
            }
            return (grid, band);
        }

        /// <summary>
        /// For example, rows with ids 2 and 3 give "2,3", and no rows give "".
        /// </summary>
        private static string Ids(IEnumerable<UltraGridRow> rows) => string.Join(",", rows.Select(r => r.Cells["idOrder"].Value));

        [Fact]
        public void SourceObject_GivesColumnPresetsAndData()
        {
            var table = Table();
            var source = new DataGridSourceObject(table);
            var columns = source.GetColumns();

            // Presets follow the table: display index 0 to 6 in column order and idOrder hidden.
            // Alignment depends on type (strings left, numbers and dates right, bool centred), and
            // so does format (double N2, decimal C, DateTime dd.MM.yyyy).
            Assert.Equal(Enumerable.Range(0, 7), columns.Select(c => c.DisplayIndex));
            Assert.True(columns["idOrder"].Hidden);
            Assert.False(columns["Name"].Hidden);
            Assert.Equal(HorizontalAlignment.Left, columns["Name"].Alignment);
            Assert.Equal(HorizontalAlignment.Right, columns["Amount"].Alignment);
            Assert.Equal("N2", columns["Price"].Format);
            Assert.Equal("C", columns["Total"].Format);
            Assert.Equal("dd.MM.yyyy", columns["Date"].Format);
            Assert.Equal(HorizontalAlignment.Right, columns["Date"].Alignment);
            Assert.Equal(HorizontalAlignment.Center, columns["Done"].Alignment);
            // An unknown key yields null rather than throwing.
            Assert.Null(columns["Missing"]);
            Assert.Same(table, ((BindingSource)source.GetData()).DataSource);
        }

        /// <summary>
        /// Width and display index come from these attributes, not from the type's defaults.
        /// </summary>
        private class Item
        {
            [ColumnWidth(42)]
            public string Name { get; set; }

            [ColumnVisiblePosition(5)]
            public int Count { get; set; }
        }

        [Fact]
        public void SourceObject_ReadsAttributesAndForwardsListChanged()
        {
            var list = new BindingList<Item> { new Item() };
            var source = new DataGridSourceObject(list);
            var columns = source.GetColumns();
            object sender = null;
            source.ListChanged += (s, e) => sender = s;

            // The BindingList's change is raised again with the source object as sender.
            list.Add(new Item());

            Assert.Equal(42, columns["Name"].Width);
            Assert.Equal(5, columns["Count"].DisplayIndex);
            Assert.Same(source, sender);
        }

        [Fact]
        public void SourceTable_TakesCaptionsAndReportsRowChanges()
        {
            var table = Table();
            var source = new DataGridSourceTable(table);
            var changes = new List<ListChangedEventArgs>();
            source.ListChanged += (s, e) => changes.Add(e);

            // Editing row 2 must report ItemChanged with NewIndex 2, and deleting row 1 must
            // report ItemDeleted.
            table.Rows[2]["Name"] = "Kiwi";
            table.Rows[1].Delete();

            Assert.Equal("Bezeichnung", source.GetColumns()["Name"].Text);
            Assert.Equal("ItemChanged,ItemDeleted", string.Join(",", changes.Select(c => c.ListChangedType)));
            Assert.Equal(2, changes[0].NewIndex);
        }

        [Fact]
        public void SourceTable_ReportsAnAddedRowOnceWithItsIndex()
        {
            var table = Table();
            var source = new DataGridSourceTable(table);
            var changes = new List<string>();
            source.ListChanged += (s, e) => changes.Add(e.ListChangedType + " " + e.NewIndex);

            // A detached NewRow reports nothing; only Rows.Add reports, exactly once, as ItemAdded
            // at index 4, the fifth row.
            table.NewRow();
            table.Rows.Add(table.NewRow());

            Assert.Equal(new[] { "ItemAdded 4" }, changes);
        }

        /// <summary>
        /// Traced against Table: "B*" keeps Birne and Banane, "&lt;&gt;" negates the test after it,
        /// "-" keeps only the empty Name and "+" the rest, and ";;" separates alternatives matched
        /// regardless of case. "10-15" and date ranges include both ends, partial dates such as
        /// "24.12" or "2020" match by their parts, and unreadable text keeps every row except in
        /// "&gt;x", which keeps none.
        /// </summary>
        [Theory]
        [InlineData("Name", "*an*", "3")]
        [InlineData("Name", "B*", "2,3")]
        [InlineData("Name", "*e", "2,3")]
        [InlineData("Name", "=Birne", "2")]
        [InlineData("Name", "<>*an*", "1,2,4")]
        [InlineData("Name", "-", "4")]
        [InlineData("Name", "+", "1,2,3")]
        [InlineData("Name", "apf;;birne", "1,2")]
        [InlineData("Amount", ">=10", "2,3,4")]
        [InlineData("Amount", "<10", "1")]
        [InlineData("Amount", "10-15", "2,3")]
        [InlineData("Amount", "<>=10", "1,3,4")]
        [InlineData("Amount", "<>>10", "1,2")]
        [InlineData("Price", "=5", "1")]
        [InlineData("Total", "<=20", "1,2")]
        [InlineData("Date", "10.", "2")]
        [InlineData("Date", "3", "3")]
        [InlineData("Date", "2020", "2,3")]
        [InlineData("Date", "24.12", "1")]
        [InlineData("Date", "12.2019", "1")]
        [InlineData("Date", ">10.02.2020", "3,4")]
        [InlineData("Date", "<>01.02.2021", "1,2,3,4")]
        [InlineData("Date", "<><10.02.2020", "2,3,4")]
        [InlineData("Date", "10.2", "2")]
        [InlineData("Date", "15.3.2020", "3")]
        [InlineData("Date", "01.01.2020-31.12.2020", "2,3")]
        [InlineData("Done", "n", "2,4")]
        [InlineData("Done", "ja", "1,3")]
        [InlineData("Amount", "", "1,2,3,4")]
        [InlineData("Date", "1.2.3.4.5", "1,2,3,4")]
        [InlineData("Amount", ">x", "")]
        public void FilterText_KeepsTheMatchingRows(string key, string text, string expected)
        {
            var (grid, band) = Bind(Table());
            var gridBand = grid.DisplayLayout.Bands[0];

            // The column's ColumnTypeDealer turns the text into conditions directly on the grid
            // band, and the result is read from the filtered-in non-group-by rows.
            band.OriginalColumns[key].ColumnTypeDealer.GenerateFilterCondition(text, gridBand);

            Assert.Equal(expected, Ids(grid.Rows.GetFilteredInNonGroupByRows()));
        }

        /// <summary>
        /// Counts the rows whose value in the summarized column is above 5. BeginSummary resets the
        /// counter so that a repeated evaluation does not add to an old count.
        /// </summary>
        private class CountAbove : Summary
        {
            private int _Count;

            public override SummaryTypes Type => SummaryTypes.Custom;

            protected internal override void BeginSummary(CustomSummarySettings settings, DataGridRowList rows) => _Count = 0;

            protected internal override void AggregateSummary(CustomSummarySettings settings, DataGridRow row)
                => _Count += (int)row.Cells[settings.Column.Key].Value > 5 ? 1 : 0;

            protected internal override object EndSummary(CustomSummarySettings settings, DataGridRowList rows) => _Count;
        }

        [Fact]
        public void Summaries_GiveFooterValues()
        {
            var (grid, _) = Bind(Table(), columns =>
            {
                columns["Amount"].Summaries = new List<Summary> { new SummarySum(), new SummaryAverage(), new SummaryMinimum(), new SummaryMaximum(), new CountAbove() };
                columns["Date"].Summaries = new List<Summary> { new SummaryMaximum() };
            });

            var values = (SummaryValuesCollection)grid.Rows.SummaryValues;
            var results = Enumerable.Range(0, values.Count).Select(i => Convert.ToDecimal(((SummaryValue)values.GetItem(i)).Value)).ToList();
            var formats = grid.DisplayLayout.Bands[0].Summaries.Select(s => s.DisplayFormat).ToList();

            // Amounts 5, 10, 15 and 20 give sum 50, average 12.5, minimum 5 and maximum 20, and
            // CountAbove gives 3 because 5 is not above 5.
            Assert.Equal(new[] { 50m, 12.5m, 5m, 20m, 3m }, results);
            // The built-in summaries take their display format from resource strings containing
            // "{0}", while the custom one gets a plain "{0}".
            Assert.Equal(new[] { Resources.Strings.Sum, Resources.Strings.Average, Resources.Strings.Minimum, Resources.Strings.Maximum, "{0}" }, formats);
            Assert.Contains("{0}", Resources.Strings.Sum);
        }

        [Fact]
        public void View_RoundTripsThroughXmlAndFollowsTheSource()
        {
            var originals = new BandObjectList { new BandObject { Key = "Orders", OriginalColumns = new DataGridSourceObject(Table()).GetColumns() } };
            var saved = new ViewObject { Name = "Mine", PersistFilters = true, Bands = originals.Copy() };
            saved.Bands["Orders"].Columns["Name"].Width = 77;
            saved.Bands["Orders"].Columns["Amount"].Filter = ">5";
            // Adds a column the source lacks and removes one it has, so that loading can show both
            // being corrected.
            saved.Bands["Orders"].Columns.Add(new ColumnDefinitionObject("Gone"));
            saved.Bands["Orders"].Columns.Remove(saved.Bands["Orders"].Columns["Done"]);
            var xml = saved.Configuration;

            var views = new ViewList();
            views.LoadExternalView("<Aktuell>", xml);
            var loaded = views.Find("<Aktuell>");
            // Update against the originals drops "Gone" and restores "Done". It keeps the saved
            // width and filter, fills Format and ColumnTypeDealer from the presets, and shares the
            // originals' column list instance.
            loaded.Bands.Update(originals);
            var columns = loaded.Bands["Orders"].Columns;

            Assert.Contains("<BO Key=\"Orders\">", xml);
            Assert.Contains("<CDO Key=\"Name\"", xml);
            Assert.Same(loaded, views.Current);
            // A view loaded from external XML becomes current and has Identity -1.
            Assert.Equal(-1, loaded.Identity);
            Assert.True(loaded.PersistFilters);
            Assert.Equal(77, columns["Name"].Width);
            Assert.Equal(">5", columns["Amount"].Filter);
            Assert.Equal("C", columns["Total"].Format);
            Assert.NotNull(columns["Amount"].ColumnTypeDealer);
            Assert.Null(columns["Gone"]);
            Assert.NotNull(columns["Done"]);
            Assert.Same(originals["Orders"].OriginalColumns, loaded.Bands["Orders"].OriginalColumns);
        }

        [Fact]
        public void Bands_MergeCopiesAndInternalHandlerKeepsViews()
        {
            var originals = new BandObjectList { new BandObject { Key = "Orders", OriginalColumns = new DataGridSourceObject(Table()).GetColumns() } };
            var view = new ViewObject { Bands = originals.Copy() };
            view.Bands[0].Columns["Name"].Text = "Changed";
            var other = new BandObjectList { new BandObject { Key = "Lines" } };
            var handler = new ViewHandlerInternal(1, "Test");

            // Merging the originals resets the copy's Text to "Name" but keeps separate column
            // objects, and merging a list with the unknown band "Lines" adds that band.
            view.Bands.Merge(originals);
            view.Bands.Merge(other);
            view.Bands[0].Columns.Sort(SortColumns.SortIndex);
            handler.Views.Add(view);

            Assert.Equal("Name", view.Bands[0].Columns["Name"].Text);
            Assert.Equal("Name", originals[0].Columns["Name"].Text);
            Assert.NotSame(originals[0].Columns["Name"], view.Bands[0].Columns["Name"]);
            Assert.True(view.Bands.Contains("Lines") && view.Bands.ContainsKey("Orders"));
            Assert.True(handler.Persist(view));
            Assert.Same(view, handler.Views.Current);
        }

        [Fact]
        public void ColumnCopyAndMerge_KeepTheirOwnListeners()
        {
            var original = new ColumnDefinitionObject("Name");
            var target = new ColumnDefinitionObject("Name");
            var heard = new List<string>();
            original.PropertyChanged += (s, e) => heard.Add("original");
            target.PropertyChanged += (s, e) => heard.Add("target");

            // Setting Width on a copy must not notify the original's listener, and Merge raises no
            // event of its own, so only target's own Width change is heard, exactly once.
            original.Copy().Width = 1;
            target.Merge(original);
            target.Width = 2;

            Assert.Equal(new[] { "target" }, heard);
        }

        [Fact]
        public void GetStyle_KeepsTheTextOfAColumnWithAHeaderImage()
        {
            var (grid, band) = Bind(Table(), columns => columns["Name"].HeaderImage = new System.Drawing.Bitmap(1, 1));
            var column = band.Columns["Name"];

            // With a header image the grid caption is blank, and reading the style back must not
            // overwrite the column's Text with that empty caption.
            column.GetStyle(grid.DisplayLayout.Bands[0].Columns["Name"]);

            Assert.Equal("", grid.DisplayLayout.Bands[0].Columns["Name"].Header.Caption);
            Assert.Equal("Name", column.Text);
        }

        [Fact]
        public void RowList_CopyToFillsFromTheGivenIndex()
        {
            var (grid, _) = Bind(Table());
            var array = new DataGridRow[5];

            // Copying from offset 1 into five slots leaves slot 0 null and fills slots 1 to 4 with
            // the rows in grid order.
            new DataGridRowList(grid.Rows).CopyTo(array, 1);

            Assert.Null(array[0]);
            Assert.Equal(new object[] { 1, 2, 3, 4 }, array.Skip(1).Select(r => r.Cells["idOrder"].Value));
        }
    }
}

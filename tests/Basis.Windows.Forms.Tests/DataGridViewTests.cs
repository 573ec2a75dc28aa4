/*
 * Tests of the Browser DataGridView, which wraps an Infragistics UltraGrid. Each test shows the
 * grid on a real form through Show and binds either GridModelTests.Table() or the two-table set
 * from OrderSet. It then drives the grid through its inner UltraGrid, through protected Control
 * methods called by reflection, or through modal dialogs that Answering answers from a timer. The
 * asserts check visible rows, captions, layout, stored views and default commands. Ids turns the
 * visible order into a string such as "2,3,4", so that sorting and filtering can be compared in
 * one assert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Basis.Windows.Forms.Browser;
using Basis.Windows.Forms.Commands;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using DataGridView = Basis.Windows.Forms.Browser.DataGridView;

namespace Basis.Windows.Forms.Tests
{
    public class DataGridViewTests
    {
        /// <summary>
        /// The setup runs before the grid joins the form and is shown, so handlers such as
        /// InitializeLayout are attached before any data is laid out. The caller owns the returned
        /// form and disposes it.
        /// </summary>
        internal static DataGridView Show(out System.Windows.Forms.Form form, Action<DataGridView> setup = null)
        {
            var grid = new DataGridView { Dock = DockStyle.Fill };
            setup?.Invoke(grid);
            form = new System.Windows.Forms.Form { Size = new Size(700, 400) };
            form.Controls.Add(grid);
            form.Show();
            return grid;
        }

        /// <summary>
        /// The rows are read in display order and only while visible, so the result reflects both
        /// filters and sort order.
        /// </summary>
        private static string Ids(DataGridView grid)
            => string.Join(",", grid.Rows.VisibleDataRows.Select(r => r.Cells["idOrder"].Value));

        /// <summary>
        /// The protected On... method is looked up on Control and invoked by reflection; virtual
        /// dispatch still runs the grid's override. This delivers key and mouse events without real
        /// input messages.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
            => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>
        /// ApplyFilters makes the typed filter take effect at once, without the cell having to be
        /// left.
        /// </summary>
        private static void Filter(DataGridView grid, string key, string text)
        {
            grid.UltraGrid.Rows.FilterRow.Cells[key].Value = text;
            grid.UltraGrid.Rows.FilterRow.ApplyFilters();
        }

        /// <summary>Runs action while a timer answers every modal dialog (the first with its first button, later ones with the last); returns their captions.</summary>
        internal static List<string> Answering(Action action, Action<System.Windows.Forms.Form> answer = null)
        {
            // The WinForms timer ticks through the message loop, so it still runs while action
            // blocks inside a modal dialog's own loop.
            var seen = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var dialog in Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
                    {
                        seen.Add(dialog.Text);
                        if (answer != null)
                        {
                            answer(dialog);
                            continue;
                        }
                        // seen.Count is 1 only for the first dialog of this call, so without
                        // answer the first dialog gets its first button and every later one its
                        // last.
                        var buttons = dialog.Controls.OfType<Button>().ToList();
                        (seen.Count == 1 ? buttons.First() : buttons.Last()).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>
        /// The view handler reports success for Persist and Delete without storing anything, so
        /// saved or deleted views live only in memory. Populate offers one stored view, "Nach Name"
        /// with Identity 7, which sorts the Name column ascending.
        /// </summary>
        private class SortedViews : ViewHandlerBase
        {
            private readonly string _Band;

            public SortedViews(string band) : base(3, "Test")
            {
                _Band = band;
            }

            public override bool Delete(ViewObject view) => true;

            public override bool Persist(ViewObject view) => true;

            public override void Populate()
            {
                var view = new ViewObject { Name = "Nach Name", Identity = 7, EmployeeId = 3 };
                Views.Add(view);
                // The band key comes from InitializeLayout (e.Bands[0].Key), so the configuration
                // names the band that is actually bound.
                view.Configuration = "<VO><BO Key=\"" + _Band + "\"><CDO Key=\"Name\"><SortPos>1</SortPos><Sort>Ascending</Sort></CDO></BO></VO>";
            }
        }

        private class AmountAbove10 : IAppearanceRule
        {
            /// <summary>
            /// The value is unboxed as int, so the rule relies on Amount holding int values.
            /// </summary>
            public bool MeetsCriteria(DataGridRow row) => (int)row.Cells["Amount"].Value > 10;
            public Color? BackColor => Color.Red;
            public bool? FontBold => true;
            public Color? ForeColor => null;
            public AppearanceObjective Objective => AppearanceObjective.Row;
            public string ObjectiveCellKey => null;
            public bool? StrikeThrough => null;
        }

        [Fact]
        public void DataSource_ShowsRowsInTheHostsLayout()
        {
            int populated = 0;
            var grid = Show(out var form, g =>
            {
                g.Populated += (s, e) => populated++;
                g.InitializeLayout += (s, e) =>
                {
                    var name = e.Bands[0].OriginalColumns["Name"];
                    name.Text = "Bezeichnung";
                    name.Width = 150;
                    e.Bands[0].OriginalColumns["Amount"].Summaries = new List<Summary> { new SummarySum() };
                    e.Bands[0].AppearanceRules.Add(new AmountAbove10());
                };
            });
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                var band = grid.UltraGrid.DisplayLayout.Bands[0];

                // Populated fires once for one DataSource assignment.
                Assert.Equal(1, populated);
                Assert.Equal("Bezeichnung", band.Columns["Name"].Header.Caption);
                Assert.Equal(150, band.Columns["Name"].Width);
                // idOrder is hidden without the host hiding it.
                Assert.True(band.Columns["idOrder"].Hidden);
                Assert.Single(band.Summaries);
                // The caption counts visible rows against all rows: four of four with no filter.
                Assert.Equal("4 von 4 Datensätze(n)", grid.DataText);
                // With no view handler assigned, the current view is "<Aktuell>".
                Assert.Equal("<Aktuell>", grid.LayoutHolder.ViewHandler.Views.Current.Name);
                // The rule applies only to the last two rows, the ones whose Amount is above 10.
                Assert.Equal(new[] { false, false, true, true }, grid.Rows.Select(r => r.GridRow.Appearance.BackColor == Color.Red));
            }
        }

        private static DataSet OrderSet()
        {
            var set = new DataSet();
            set.Tables.Add(GridModelTests.Table());
            var lines = set.Tables.Add("Lines");
            lines.Columns.Add("idOrder", typeof(int));
            lines.Columns.Add("Text", typeof(string));
            lines.Rows.Add(2, "Kiste");
            // The relation puts a child band under each order. Only order 2 has a line, and it is
            // row index 1.
            set.Relations.Add("OrderLines", set.Tables[0].Columns["idOrder"], lines.Columns["idOrder"]);
            return set;
        }

        [Fact]
        public void DataSet_GivesOneBandPerRelation()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = OrderSet();
                var export = (CommandButton)grid.DefaultCommands.Find("Export");

                Assert.Equal(2, grid.LayoutHolder.Bands.Count);
                Assert.Equal("Kiste", grid.Rows[1].ChildBands["OrderLines"].Rows[0].Cells["Text"].Value);
                // Export to CSV is disabled once the data has more than one band.
                Assert.False(export.Commands[DataGridCommandKeys.CMD_EXPORTCSV].Enabled);
            }
        }

        [Fact]
        public void DataSet_ReplacedByAnotherIsLaidOutOnce()
        {
            int laidOut = 0;
            var grid = Show(out var form, g => g.InitializeLayout += (s, e) => laidOut++);
            using (form)
            {
                grid.DataSource = OrderSet();
                grid.DataSource = OrderSet();

                // Each assignment lays out exactly once, so replacing the set gives 2 rather than
                // extra layouts for the child band.
                Assert.Equal(2, laidOut);
            }
        }

        [Fact]
        public void ColumnMove_InAMultiBandGridSkipsBandsWithoutTheColumn()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = OrderSet();
                var header = grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Header;
                header.VisiblePosition = 4;
                // AfterColPosChangedEventArgs has no public constructor, so it is built by
                // reflection. The event's delegate field is then invoked directly, as if the user
                // had dragged the header. The child band has no Name column, and the handler must
                // skip it without throwing and keep the position at 4.
                var moved = Activator.CreateInstance(typeof(AfterColPosChangedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { PosChanged.Moved, new[] { header } }, null);

                ((Delegate)typeof(UltraGrid).GetField("AfterColPosChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid.UltraGrid)).DynamicInvoke(grid.UltraGrid, moved);

                Assert.Equal(4, header.VisiblePosition);
            }
        }

        [Fact]
        public void ShiftArrows_WithoutAnActiveRowDoNothing()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = OrderSet();
                // Without an active row, Shift+Right and Shift+Left must neither throw nor
                // activate a row.
                grid.ActiveRow = null;

                Raise(grid.UltraGrid, "OnKeyDown", new KeyEventArgs(Keys.Right | Keys.Shift));
                Raise(grid.UltraGrid, "OnKeyDown", new KeyEventArgs(Keys.Left | Keys.Shift));

                Assert.Null(grid.ActiveRow);
            }
        }

        /// <summary>
        /// DesignMode true makes the grid's DesignMode true, and GetService offers no designer
        /// services.
        /// </summary>
        private class DesignSite : System.ComponentModel.ISite
        {
            public System.ComponentModel.IComponent Component { get; set; }
            public System.ComponentModel.IContainer Container => null;
            public bool DesignMode => true;
            public string Name { get; set; }
            public object GetService(Type serviceType) => null;
        }

        [Fact]
        public void DesignMode_StylesAndDisposeNeedNoInnerGrid()
        {
            var grid = new DataGridView();
            grid.Site = new DesignSite { Component = grid };

            // The grid is never shown here. Setting style and border and then disposing must
            // succeed without any inner grid being built.
            grid.DataGridStyle = DataGridViewStyles.Plain;
            grid.ShowBorder = false;
            grid.Dispose();

            Assert.True(grid.IsDisposed);
        }

        [Fact]
        public void FilterRow_FiltersRowsAndCountsThemInTheCaption()
        {
            var grid = Show(out var form);
            using (form)
            {
                int changed = 0;
                grid.DataSource = GridModelTests.Table();
                grid.AfterFilterChanged += (s, e) => changed++;

                // Amount ">=10" leaves ids 2, 3 and 4, so order 2 has exactly 10. One ApplyFilters
                // raises AfterFilterChanged once, and the caption counts 3 of 4.
                Filter(grid, "Amount", ">=10");

                Assert.Equal("2,3,4", Ids(grid));
                Assert.Equal(1, changed);
                Assert.Equal("3 von 4 Datensätze(n)", grid.DataText);
                // The caption panel's gradient end takes this colour while a filter is active.
                Assert.Equal(Color.FromArgb(0xf7, 0xc0, 0x5c), grid.CaptionPanel.GradientEndColor);
            }
        }

        [Fact]
        public void CurrentViewStream_CarriesSortAndFiltersToTheNextGrid()
        {
            string stream;
            var first = Show(out var form);
            using (form)
            {
                int sorted = 0;
                first.AfterSortChanged += (s, e) => sorted++;
                first.DataSource = GridModelTests.Table();
                var header = first.UltraGrid.DisplayLayout.Bands[0].Columns["Amount"].Header;
                // The header's screen element is found through its context, and clicks are sent 5
                // pixels inside its rectangle.
                var element = Find(first.UltraGrid.DisplayLayout.UIElement, header);
                var point = new Point(element.Rect.X + 5, element.Rect.Y + 5);
                // Two clicks sort Amount ascending and then descending, which raises
                // AfterSortChanged twice.
                Raise(first.UltraGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                Raise(first.UltraGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                Filter(first, "Done", "j");
                Filter(first, "Amount", "10-20");

                Assert.Equal(2, sorted);
                Assert.Equal("3", Ids(first));
                // The stream carries the sort and both filters and is read while the first form
                // still exists.
                stream = first.CurrentViewStream;
            }

            // The stream is set in setup, before any data is bound, so it must be kept until
            // DataSource is assigned.
            var second = Show(out form, g => g.CurrentViewStream = stream);
            using (form)
            {
                second.DataSource = GridModelTests.Table();

                Assert.Equal(SortIndicator.Descending, second.UltraGrid.DisplayLayout.Bands[0].Columns["Amount"].SortIndicator);
                Assert.Equal("3", Ids(second));
                // Clearing only the Amount filter leaves the Done filter. Rows 3 and 1 remain, in
                // descending Amount order.
                second.UltraGrid.Rows.FilterRow.Cells["Amount"].Value = null;
                second.UltraGrid.Rows.FilterRow.ApplyFilters();
                Assert.Equal("3,1", Ids(second));
            }
        }

        /// <summary>
        /// A depth-first search of the UI element tree for the element whose context is the given
        /// object, or null when none matches.
        /// </summary>
        private static UIElement Find(UIElement element, object context)
            => element.GetContext() == context ? element : element.ChildElements.Select(c => Find(c, context)).FirstOrDefault(c => c != null);

        [Fact]
        public void ViewMenu_SwitchesToAStoredViewAndResets()
        {
            var grid = Show(out var form, g => g.InitializeLayout += (s, e) => e.ViewHandler = new SortedViews(e.Bands[0].Key));
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                grid.UltraGrid.DisplayLayout.Bands[0].SortedColumns.Add("Amount", true, false);
                var viewMenu = (CommandButton)grid.DefaultCommands.Find("View");

                // The stored view's Name sort replaces the Amount sort, which gives 4,1,3,2.
                viewMenu.Commands.OfType<CommandButton>().Single(c => c.Text == "Nach Name").Execute();
                Assert.Equal("Nach Name", grid.LayoutHolder.ViewHandler.Views.Current.Name);
                Assert.Equal("4,1,3,2", Ids(grid));

                // Resetting the configuration drops the stored view's sort, and the rows return to
                // 1,2,3,4.
                grid.DefaultCommands.Find(DataGridCommandKeys.CMD_RESETCONFIG).Execute();
                Assert.Equal("1,2,3,4", Ids(grid));
            }
        }

        [Fact]
        public void SaveView_AddsAMenuEntryThatSwitchesToIt()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                // The answer names the view "Meine" in the dialog's text box and clicks the first
                // tool strip item.
                Func<List<string>> save = () => Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_SAVECONFIG).Execute(), dialog =>
                {
                    dialog.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = "Meine";
                    dialog.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
                });
                grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Width = 111;
                // Only this first save's dialog captions are kept, so Assert.Single checks that
                // one save shows one dialog.
                var dialogs = save();
                // Saving again under the same name overwrites the view.
                grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Width = 222;
                save();
                // A width changed after the last save is used to prove that running the menu entry
                // loads the stored 222.
                grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Width = 50;
                var entry = ((CommandButton)grid.DefaultCommands.Find("View")).Commands.OfType<CommandButton>().Single(c => c.Text == "Meine");
                entry.Execute();

                Assert.Single(dialogs);
                Assert.Equal("Meine", grid.LayoutHolder.ViewHandler.Views.Current.Name);
                Assert.Equal(222, grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Width);
            }
        }

        [Fact]
        public void ConfigurationDialog_MergesColumnChangesOnSave()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = GridModelTests.Table();

                // Controls are found by name through all nested containers. Clicking btnSave must
                // apply the caption and the fixed flag to the grid and merge them into the current
                // view.
                var dialogs = Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_CONFIG).Execute(), dialog =>
                {
                    dialog.Controls.Find("txtCaption", true).Single().Text = "Frucht";
                    ((CheckBox)dialog.Controls.Find("chkFixed", true).Single()).Checked = true;
                    ((ToolStrip)dialog.Controls.Find("toolStrip", true).Single()).Items["btnSave"].PerformClick();
                });
                var header = grid.UltraGrid.DisplayLayout.Bands[0].Columns["Name"].Header;

                Assert.Single(dialogs);
                Assert.Equal("Frucht", header.Caption);
                Assert.True(header.Fixed);
                Assert.Equal("Frucht", grid.LayoutHolder.ViewHandler.Views.Current.Bands[0].Columns["Name"].Text);
            }
        }

        [Fact]
        public void SaveDialog_LoadsAndDeletesStoredViews()
        {
            var grid = Show(out var form, g => g.InitializeLayout += (s, e) => e.ViewHandler = new SortedViews(e.Bands[0].Key));
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                // Each run selects the first stored view, checks that its name is copied into the
                // text box, clicks the tool strip item at the given index and then the one at
                // index 3.
                Action<int> click = item => Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_SAVECONFIG).Execute(), dialog =>
                {
                    dialog.Controls.OfType<ListBox>().Single().SelectedIndex = 0;
                    Assert.Equal("Nach Name", dialog.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text);
                    var items = dialog.Controls.OfType<ToolStrip>().Single().Items;
                    items[item].PerformClick();
                    items[3].PerformClick();
                });

                click(1);
                Assert.Equal("Nach Name", grid.LayoutHolder.ViewHandler.Views.Current.Name);
                Assert.Equal("4,1,3,2", Ids(grid));

                click(2);
                // Deleting removes both the view and its menu command, whose key is built from
                // Identity 7.
                Assert.Null(grid.LayoutHolder.ViewHandler.Views.Find("Nach Name"));
                Assert.Null(grid.DefaultCommands.Find("<View\\7>"));
            }
        }

        [Fact]
        public void SearchBox_MovesTheActiveRowToTheMatch()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                // A "Column:" prefix limits the search to that column. Return in the search box
                // moves the active row to the first match, row 1.
                grid.SearchBox.Text = "Name:birne";

                var dialogs = Answering(() => Raise(grid.SearchBox, "OnKeyDown", new KeyEventArgs(Keys.Return)));
                Assert.Equal(1, grid.ActiveRow.Index);

                grid.SearchBox.Text = "apfel";
                grid.ActiveRow = null;
                // With no active row, Down on the grid searches forward for "apfel" in any column
                // and finds row 0.
                dialogs.AddRange(Answering(() => Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Down))));
                Assert.Equal(0, grid.ActiveRow.Index);

                grid.SearchBox.Text = "5";
                grid.NumericSearchColumn = "Amount";
                // With NumericSearchColumn set, "5" is searched in Amount and hits row 2. No
                // dialog may appear, and the match is selected as well as activated.
                dialogs.AddRange(Answering(() => Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Down))));
                Assert.Equal(2, grid.ActiveRow.Index);
                Assert.Empty(dialogs);
                Assert.True(grid.ActiveRow.Selected);
            }
        }

        [Fact]
        public void TypeAhead_AfterAClearedSearchStartsANewNeedle()
        {
            var grid = Show(out var form);
            using (form)
            {
                var table = GridModelTests.Table();
                // A read-only Name lets typed letters go to type-ahead instead of starting an edit
                // of the cell.
                table.Columns["Name"].ReadOnly = true;
                grid.DataSource = table;
                grid.SearchBox.Text = "Birne";
                var dialogs = Answering(() => Raise(grid.SearchBox, "OnKeyDown", new KeyEventArgs(Keys.Return)));
                grid.SearchBox.Text = string.Empty;

                grid.UltraGrid.ActiveCell = grid.UltraGrid.Rows[0].Cells["Name"];
                Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.B));
                Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.A));
                // The cleared search box makes typing start a new needle prefixed with the active
                // column, instead of extending "Birne".
                Assert.Equal("Name:BA", grid.SearchBox.Text);

                dialogs.AddRange(Answering(() => Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Down))));
                Assert.Empty(dialogs);
                Assert.Equal(2, grid.ActiveRow.Index);
            }
        }

        [Theory]
        [InlineData(3, Keys.Down)]
        [InlineData(0, Keys.Up)]
        public void Search_AsksOnceToWrapAroundThenReportsNotFound(int active, Keys key)
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                // The search starts at the edge row it moves away from, so it has to wrap at once.
                grid.ActiveRow = grid.Rows[active];
                grid.SearchBox.Text = "Kiwi";

                var dialogs = Answering(() => Raise(grid, "OnKeyDown", new KeyEventArgs(key)));

                // With nothing matching "Kiwi", one dialog offers to wrap and is answered with its
                // first button, and a second reports the failure. The active row does not move.
                Assert.Equal(2, dialogs.Count);
                Assert.Equal(active, grid.ActiveRow.Index);
            }
        }

        [Fact]
        public void CtrlF_OpensTheSearchDialogWhichFindsBackward()
        {
            var grid = Show(out var form);
            using (form)
            {
                grid.DataSource = GridModelTests.Table();
                grid.ActiveRow = grid.Rows[3];

                Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.F | Keys.Control));
                // The search dialog is not modal, so it is fetched from OpenForms instead of being
                // answered through Answering.
                var dialog = Application.OpenForms.OfType<SearchDialog>().Single();
                dialog.Needle = "b";
                dialog.SearchDirection = SearchDirectionTypes.Backward;
                Raise(dialog, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                dialog.Close();

                // A backward search for "b" from row 3 stops at row 2.
                Assert.Equal(2, grid.ActiveRow.Index);
            }
        }

        [Fact]
        public void RowsCellsAndEvents_ReachTheHost()
        {
            var grid = Show(out var form, g => g.MultiSelect = true);
            using (form)
            {
                var events = new List<string>();
                grid.InitializeRow += (s, e) => events.Add("init");
                grid.ActiveRowChanged += (s, e) => events.Add("active");
                // Cancelling the "X" update keeps the old value and raises no CellUpdated.
                grid.BeforeCellUpdate += (s, e) => e.Cancel = "X".Equals(e.NewValue);
                grid.CellUpdated += (s, e) => events.Add("updated " + e.Cell.Value);
                grid.DataSource = GridModelTests.Table();

                grid.ActiveRow = grid.Rows[2];
                grid.Rows[0].Cells["Name"].Value = "X";
                grid.Rows[0].Cells["Name"].Value = "Quitte";

                // Binding initializes all four rows. Setting the active row raises one event, and
                // the accepted edit raises CellUpdated and then initializes its row again.
                Assert.Equal(new[] { "init", "init", "init", "init", "active", "updated Quitte", "init" }, events);
                // Setting ActiveRow also selects that row, and it is the only selected row.
                Assert.Equal(2, grid.SelectedRows.Single().Index);
                Assert.Equal("Quitte", grid.Rows[0].Cells["Name"].Value);
            }
        }

        [Fact]
        public void DefaultCommands_ExistBeforeDataAndFollowIt()
        {
            var grid = new DataGridView();
            // The default commands and Rows exist before any handle or data, so hosts can wire
            // them up early.
            var commands = grid.DefaultCommands;
            Assert.NotNull(grid.Rows);
            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(grid);
                form.Show();
                grid.DataSource = GridModelTests.Table();
                var views = ((CommandButton)commands.Find("View")).Commands.OfType<CommandButton>().Where(c => c.Key.StartsWith("<View"));

                Assert.True(commands[DataGridCommandKeys.CMD_SEARCH].Enabled);
                Assert.True(commands[DataGridCommandKeys.CMD_EXPORT].Enabled);
                // Of the view commands, only the current view "<Aktuell>" is listed when no stored
                // views exist.
                Assert.Equal(new[] { "<Aktuell>" }, views.Select(c => c.Text));
            }
        }

        [Fact]
        public void StyleSwitches_ReachTheInnerGrid()
        {
            // The group box is switched on before the form is shown; the other switches are
            // changed after the inner grid exists, and each must reach it.
            var grid = Show(out var form, g => g.ShowGroupBox = true);
            using (form)
            {
                grid.DataGridStyle = DataGridViewStyles.Plain;
                grid.ExtendLastColumn = false;
                grid.ShowCaption = false;
                grid.ShowBorder = false;
                grid.MultiSelect = true;
                var layout = grid.UltraGrid.DisplayLayout;

                // The plain style removes row borders and gives alternate rows the Info colour.
                // ExtendLastColumn off turns auto-fit off.
                Assert.Equal(UIElementBorderStyle.None, layout.Override.BorderStyleRow);
                Assert.Equal(AutoFitStyle.None, layout.AutoFitStyle);
                Assert.False(grid.CaptionPanel.Visible);
                Assert.False(layout.GroupByBox.Hidden);
                Assert.Equal(SystemColors.Info, layout.Override.RowAlternateAppearance.BackColor);
                Assert.Equal(SelectType.Extended, layout.Override.SelectTypeRow);
                Assert.Equal(SystemColors.ControlDark, grid.BackColor);
            }
        }
    }
}

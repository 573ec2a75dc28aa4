/*
 * Checks the grid and viewer exporters end to end. Each test builds an UltraGrid, an ExportDialog
 * or an XmlViewer and exports into a shared temp folder. It then reads the output back as CSV
 * lines, an XML DataSet, HTML text or PDF text taken out with PdfSharp, and compares it with the
 * grid's visible, filtered-in content. Grid builds the common fixture and File clears a target
 * path before each run. The printing test reads whatever appears in the CUPS spool folder, so it
 * needs a local CUPS queue at that path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Basis.Windows.Forms.Browser;
using Basis.Windows.Forms.Export;
using Basis.Windows.Forms.Resources;
using Basis.Windows.Forms.XmlBrowser;
using Infragistics.Win.UltraWinGrid;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Every test writes into this one folder, and the export tests also assert that exporters
        /// report it back as their DefaultPath.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "export tests");

        /// <summary>
        /// Creates the shared folder if needed and deletes any file an earlier run left under this
        /// name, so later checks on existence and content see only the current export.
        /// </summary>
        private static string File(string name)
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, name);
            // Written out in full because the helper named File hides System.IO.File inside this
            // class.
            System.IO.File.Delete(path);
            return path;
        }

        /// <summary>
        /// Kunden: Name (caption Kunde), Betrag (N2, shown first), Geheim (hidden); Schulz filtered out;
        /// Betrag summed as the grand total.
        /// </summary>
        private static UltraGrid Grid(int more = 0)
        {
            var table = new DataTable("Kunden");
            table.Columns.Add("Name");
            table.Columns.Add("Betrag", typeof(decimal));
            table.Columns.Add("Geheim");
            table.Rows.Add("Meier; & Co", 10.5m, "x");
            table.Rows.Add("Huber \"B\"", 2m, "y");
            table.Rows.Add("Schulz", 100m, "z");
            // The optional extra rows are named "Kunde 0", "Kunde 1" and so on, each with Betrag
            // equal to its index; they make tables long enough to span several PDF or print pages.
            for (int i = 0; i < more; i++)
            {
                table.Rows.Add("Kunde " + i, i, "");
            }
            var grid = new UltraGrid { Width = 600, Height = 300, DataSource = table };
            UltraGridBand band = grid.DisplayLayout.Bands[0];
            band.Columns["Geheim"].Hidden = true;
            band.Columns["Betrag"].Format = "N2";
            // Moving Betrag to position 0 puts it before Name, so every exported header in these
            // tests is expected as "Betrag" then "Kunde".
            band.Columns["Betrag"].Header.VisiblePosition = 0;
            band.Columns["Name"].Header.VisiblePosition = 1;
            band.Columns["Name"].Header.Caption = "Kunde";
            // Filtering out Schulz removes its 100 from the output, so the expected total is 10.5
            // + 2 = 12.5.
            band.ColumnFilters["Name"].FilterConditions.Add(new FilterCondition(band.Columns["Name"], FilterComparisionOperator.NotEquals, "Schulz"));
            band.Summaries.Add(SummaryType.Sum, band.Columns["Betrag"], SummaryPosition.UseSummaryPositionColumn).DisplayFormat = "Summe: {0:N2}";
            return grid;
        }

        /// <summary>
        /// Walks each page's content stream and recurses into sequences and operator operands, so
        /// every string operand is collected in stream order with '|' after each one. Page count
        /// comes from the document, and landscape is judged only from the first page's width and
        /// height.
        /// </summary>
        private static string PdfText(string path, out int pages, out bool landscape)
        {
            PdfDocument document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            var text = new StringBuilder();
            // Declared as null first so that the lambda can call itself.
            Action<CObject> collect = null;
            collect = o =>
            {
                if (o is CString) text.Append(((CString)o).Value).Append('|');
                else if (o is CSequence) foreach (CObject c in (CSequence)o) collect(c);
                else if (o is COperator) foreach (CObject c in ((COperator)o).Operands) collect(c);
            };
            foreach (PdfPage page in document.Pages)
            {
                collect(ContentReader.ReadContent(page));
            }
            pages = document.PageCount;
            landscape = document.Pages[0].Width.Point > document.Pages[0].Height.Point;
            return text.ToString();
        }

        [Fact]
        public void GridExportsVisibleColumnsOfFilteredInRows()
        {
            UltraGrid grid = Grid();
            // Expected numbers are formatted with the current culture, the same way the grid's N2
            // format does, so the test holds whatever the decimal separator is.
            string a = 10.5m.ToString("N2"), b = 2m.ToString("N2"), sum = "Summe: " + 12.5m.ToString("N2");
            var steps = new List<int>();
            string csv = File("k.csv"), xml = File("k.xml"), xls = File("k.xls"), pdf = File("k.pdf");

            // Records each step number reported during the run; two filtered-in rows give steps 1
            // and 2 and a MaximumValue of 2.
            var export = new GridExportCsv(grid) { SetStateMethod = (step, msg) => steps.Add(step) };
            Assert.True(export.Run(csv), export.ResultMessage);
            Assert.True(new GridExportXml(grid).Run(xml));
            Assert.True(new GridExportXls(grid).Run(xls, true));
            Assert.True(new GridExportPdf(grid).Run(pdf, true));

            // The CSV keeps display order and the "Kunde" caption and uses ';' as separator. A
            // field holding ';' or '"' is quoted and its inner quotes doubled, and Geheim, Schulz
            // and the summary do not appear.
            Assert.Equal(new[] { "Betrag;Kunde", a + ";\"Meier; & Co\"", b + ";\"Huber \"\"B\"\"\"" }, System.IO.File.ReadAllLines(csv));
            Assert.Equal(new[] { 1, 2 }, steps);
            Assert.Equal(2, export.MaximumValue);
            Assert.Equal(Strings.ExportSuccess, export.ResultMessage);
            Assert.Equal(Dir, export.DefaultPath);

            // Reading the XML back yields a table named after the DataTable, with captions as
            // column names and the cell values as formatted strings.
            var set = new DataSet();
            set.ReadXml(xml);
            Assert.Equal(new[] { "Betrag", "Kunde" }, set.Tables["Kunden"].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { a, "Meier; & Co", b, "Huber \"B\"" }, set.Tables["Kunden"].Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).Cast<string>());

            string html = System.IO.File.ReadAllText(xls);
            Assert.Contains("<meta name=ProgId content=Excel.Document>", html);
            // The xls file is HTML marked as an Excel document, with HTML-encoded cells; the
            // summary ends the table as a header row with an empty cell under Kunde.
            Assert.Contains("<tr><th>Betrag</th><th>Kunde</th></tr><tr><td>" + a + "</td><td>Meier; &amp; Co</td></tr><tr><td>" + b + "</td><td>Huber &quot;B&quot;</td></tr><tr><th>" + sum + "</th><th></th></tr>", html);

            int pages;
            bool landscape;
            // The PDF text follows the same order: headers, then row cells, then the summary, each
            // followed by '|'.
            Assert.Equal("Betrag|Kunde|" + a + "|Meier; & Co|" + b + "|Huber \"B\"|" + sum + "|", PdfText(pdf, out pages, out landscape));
            Assert.Equal(1, pages);
        }

        [Fact]
        public void LongGridPdfRunsOverSeveralPages()
        {
            string pdf = File("long.pdf");
            // With 200 extra rows, 202 rows pass the filter, which should fill more than three
            // landscape pages; the text ends with the last row's name, so nothing is printed after
            // it in this run.
            Assert.True(new GridExportPdf(Grid(200)).Run(pdf));

            int pages;
            bool landscape;
            string text = PdfText(pdf, out pages, out landscape);
            Assert.True(pages > 3, pages.ToString());
            Assert.True(landscape);
            Assert.EndsWith("Kunde 199|", text);
        }

        [Theory]
        [InlineData(typeof(GridExportCsv))]
        [InlineData(typeof(GridExportXml))]
        public void FlatFormatsRefuseSeveralBands(Type type)
        {
            // A DataSet with a relation makes the grid show a second band, which the CSV and XML
            // exporters must refuse: Run returns false, sets a message and writes no file.
            var set = new DataSet();
            DataTable parent = set.Tables.Add("Eltern"), child = set.Tables.Add("Kinder");
            parent.Columns.Add("Id", typeof(int));
            child.Columns.Add("ElternId", typeof(int));
            set.Relations.Add("Kinder", parent.Columns[0], child.Columns[0]);
            parent.Rows.Add(1);
            child.Rows.Add(1);
            var grid = new UltraGrid { DataSource = set };
            string path = File("bands.txt");

            // Both types are created through their constructor that takes the grid.
            var export = (IExport)Activator.CreateInstance(type, grid);

            Assert.Equal(2, grid.DisplayLayout.Bands.Count);
            Assert.False(export.Run(path));
            Assert.False(string.IsNullOrEmpty(export.ResultMessage));
            Assert.False(System.IO.File.Exists(path));
        }

        [Theory]
        [InlineData(XmlViewer.ExportTypes.Html, ".html", "<h1>Liste</h1>")]
        [InlineData(XmlViewer.ExportTypes.Word, ".doc", "<HEAD><meta name=ProgId content=Word.Document>")]
        [InlineData(XmlViewer.ExportTypes.Excel, ".xls", "<HEAD><meta name=ProgId content=Excel.Document>")]
        [InlineData(XmlViewer.ExportTypes.Pdf, ".pdf", "Liste|Zwei|2|")]
        public void ViewerExportsItsPage(XmlViewer.ExportTypes type, string extension, string expected)
        {
            var viewer = new XmlViewer { ForceLandscapePDFExport = true };
            using (XmlXamlTests.Show(viewer))
            {
                viewer.DataSource = XmlXamlTests.Source("<list><item id='2'>Zwei</item></list>");
                // Blocks until the viewer has rendered the item, since exporting earlier would
                // capture an empty page.
                XmlXamlTests.Wait(() => viewer.DocumentText.Contains("Zwei"));
                var steps = new List<int>();
                ((IExport)viewer).SetStateMethod = (step, msg) => steps.Add(step);
                // Called only to delete an old output; the viewer receives the path without an
                // extension and writes the full name back through the ref argument.
                File("seite" + extension);
                string file = Path.Combine(Dir, "seite");

                viewer.Export(type, ref file);

                Assert.Equal(Path.Combine(Dir, "seite" + extension), file);
                Assert.Equal(Strings.ExportSuccess, ((IExport)viewer).ResultMessage);
                Assert.Equal(new[] { 1 }, steps);
                Assert.Equal(Dir, viewer.DefaultPath);
                if (type == XmlViewer.ExportTypes.Pdf)
                {
                    int pages;
                    bool landscape;
                    Assert.Equal(expected, PdfText(file, out pages, out landscape));
                    Assert.True(landscape);
                }
                else
                {
                    Assert.Contains(expected, System.IO.File.ReadAllText(file));
                }
            }
        }

        /// <summary>
        /// Exposes the protected ProcessDialogKey so the test can press keys, and reads private
        /// ExportDialog fields by reflection; the field names given to Get must match those fields
        /// exactly.
        /// </summary>
        private class Dialog : ExportDialog
        {
            public void Key(Keys key)
            {
                ProcessDialogKey(key);
            }

            public T Get<T>(string field)
                => (T)typeof(ExportDialog).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }

        [Fact]
        public void DialogRunsTheExportOnEnter()
        {
            string path = File("dialog.xls");
            using (var dialog = new Dialog { Export = new GridExportXls(Grid()), SummaryCheckboxVisible = true })
            {
                dialog.Show();

                // With no file name entered, Enter leaves DialogResult at None and writes nothing.
                dialog.Key(Keys.Enter);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.False(System.IO.File.Exists(path));

                // After a path is entered, Enter runs the export: the result is OK, the file
                // contains the summary text, the label shows the success message and the link
                // label shows the path.
                dialog.Get<TextBoxButton>("txtFilename").Text = path;
                dialog.Key(Keys.Enter);

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Contains("Summe: ", System.IO.File.ReadAllText(path));
                Assert.Equal(Strings.ExportSuccess, dialog.Get<System.Windows.Forms.Label>("lblOutput").Text);
                Assert.True(dialog.Get<LinkLabel>("llblLink").Visible);
                Assert.Equal(path, dialog.Get<LinkLabel>("llblLink").Text);
            }
        }

        /// <summary>
        /// The PostScript that reached the CUPS queue while print ran (CUPS keeps the jobs' files in its spool);
        /// a page's text is in it only where a font was embedded.
        /// </summary>
        private static string Spooled(Action print)
        {
            // Snapshots the spool's data files ("d*") so that only files added during print are
            // read afterwards.
            string[] before = Directory.GetFiles("/var/spool/cups", "d*");
            print();
            // After a print dialog, Mono keeps its print status dialog, hidden, among the open forms.
            foreach (var left in Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !f.Visible).ToList())
                left.Dispose();
            return string.Concat(Directory.GetFiles("/var/spool/cups", "d*").Except(before).Select(System.IO.File.ReadAllText));
        }

        [Fact]
        public void GridAndViewerPrint()
        {
            var grid = DataGridViewTests.Show(out var form);
            using (form)
            {
                grid.DataSource = Grid(200).DataSource;
                // PreviewPrintController renders pages into memory, so the page count can be
                // checked without a printer.
                var preview = new PreviewPrintController();
                // Answering runs the preview command and receives the dialog it opens; the handler
                // prints that dialog's document into the in-memory controller, then closes it.
                DataGridViewTests.Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_EXPORTPRINTPREVIEW).Execute(), dialog =>
                {
                    PrintDocument document = ((PrintPreviewDialog)dialog).Document;
                    document.PrintController = preview;
                    document.Print();
                    dialog.Close();
                });
                Assert.True(preview.GetPreviewPageInfo().Length > 3);

                // The spooled PostScript must contain an embedded font resource, which is the only
                // case in which page text reaches the spool.
                string printed = Spooled(() => DataGridViewTests.Answering(() => grid.DefaultCommands.Find(DataGridCommandKeys.CMD_EXPORTPRINTER).Execute()));
                Assert.Contains("%%BeginResource: font", printed);
            }

            var viewer = new XmlViewer();
            using (XmlXamlTests.Show(viewer))
            {
                viewer.DataSource = XmlXamlTests.Source("<list><item id='2'>Zwei</item></list>");
                XmlXamlTests.Wait(() => viewer.DocumentText.Contains("Zwei"));
                // DefaultPath is captured first so the test can show that printing with an empty
                // file name leaves it unchanged.
                string path = viewer.DefaultPath, file = string.Empty;

                Assert.Contains("%%BeginResource: font", Spooled(() => viewer.Export(XmlViewer.ExportTypes.Print, ref file)));

                Assert.Equal(Strings.ExportSuccess, ((IExport)viewer).ResultMessage);
                Assert.Equal(path, viewer.DefaultPath);
            }
        }
    }
}

/*
 * Exports an Infragistics UltraGrid to a file. Run collects the visible first-band columns in
 * display order and the formatted text of each filtered-in row. When asked, it also builds a
 * grand-total row from the band's summaries. It then hands header, rows and total to the
 * subclass's Write. Failures are caught, turned into ResultMessage, and returned as false. CSV and
 * XML write the flat data, XLS writes an HTML table with Excel meta tags, and PDF converts the
 * same HTML to landscape A4.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Basis.Tools.Output;
using Basis.Windows.Forms.Resources;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Export
{
    /// <summary>
    /// Base of the grid exports: the visible columns of the first band in display order with their
    /// captions, and the formatted cell texts of the filtered-in rows, optionally with the grand total.
    /// </summary>
    public abstract class GridExport : IExport
    {
        protected GridExport(UltraGrid grid)
        {
            Grid = grid;
        }

        protected UltraGrid Grid { get; private set; }

        public abstract string FileFilter { get; }

        /// <summary>
        /// Starts at the user's documents folder and becomes the directory of the last successful
        /// export.
        /// </summary>
        public string DefaultPath { get; private set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Set before the try, so it names the file even when the export fails.
        /// </summary>
        public string LastFile { get; private set; }

        public string ResultMessage { get; private set; }

        /// <summary>
        /// One progress step per exported row.
        /// </summary>
        public int MaximumValue { get { return Grid.Rows.FilteredInNonGroupByRowCount; } }

        public SetExportState SetStateMethod { get; set; }

        /// <summary>
        /// True for formats that hold a flat list only; they refuse grids with more than one band.
        /// </summary>
        protected virtual bool FlatOnly { get { return false; } }

        public bool Run(string fileName)
        {
            return Run(fileName, false);
        }

        public bool Run(string fileName, bool includeGrandTotal)
        {
            LastFile = fileName;
            try
            {
                // Thrown only for the CSV and XML subclasses; the catch below turns it into
                // ResultMessage and false.
                if (FlatOnly && Grid.DisplayLayout.Bands.Count > 1)
                {
                    throw new NotSupportedException();
                }

                UltraGridBand band = Grid.DisplayLayout.Bands[0];
                // Hidden columns are excluded, and VisiblePosition gives on-screen order; each row
                // array below lines up with this list.
                List<UltraGridColumn> columns = band.Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).ToList();
                List<string[]> rows = new List<string[]>();

                // Group-by rows are skipped; only filtered-in data rows are exported.
                foreach (UltraGridRow row in Grid.Rows.GetFilteredInNonGroupByRows())
                {
                    rows.Add(columns.Select(c => row.Cells[c].Text ?? string.Empty).ToArray());
                    // Reports the count of rows collected so far, counting up towards
                    // MaximumValue.
                    SetStateMethod?.Invoke(rows.Count, fileName);
                }

                string[] total = null;
                if (includeGrandTotal)
                {
                    // i advances for every summary, whether or not its column is exported, so each
                    // value is read at its summary's position in band.Summaries.
                    DisposableObjectCollectionBase values = (DisposableObjectCollectionBase)Grid.Rows.SummaryValues;
                    int i = 0;
                    // Slots of columns without a summary stay null; Html writes them as empty
                    // cells.
                    total = new string[columns.Count];
                    foreach (SummarySettings summary in band.Summaries)
                    {
                        int index = columns.IndexOf(summary.SourceColumn);
                        if (index >= 0)
                        {
                            // A null DisplayFormat falls back to "{0}". With "{0:N2}" and 1234.5
                            // the cell reads "1,234.50" under an en-US culture.
                            total[index] = string.Format(CultureInfo.CurrentCulture, summary.DisplayFormat ?? "{0}", ((SummaryValue)values.GetItem(i)).Value);
                        }
                        i++;
                    }
                }

                // A column without a caption is headed by its key.
                Write(fileName, columns.Select(c => c.Header.Caption ?? c.Key).ToArray(), rows, total);
                ResultMessage = Strings.ExportSuccess;
                DefaultPath = Path.GetDirectoryName(fileName);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including file I/O inside Write, ends up here.
                ResultMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes the file; total is null without the grand-total row.
        /// </summary>
        protected abstract void Write(string fileName, string[] header, List<string[]> rows, string[] total);

        /// <summary>
        /// An HTML page holding the rows as a table (header and grand total as th cells).
        /// </summary>
        protected static string Html(string head, string[] header, List<string[]> rows, string[] total)
        {
            // The head text is inserted unencoded, so callers pass ready markup such as meta tags.
            StringBuilder html = new StringBuilder("<html><head>" + head + "</head><body><table border=1>");
            // Every cell text is HTML-encoded, and null becomes an empty cell.
            Func<string, string, string> cell = (tag, text) => "<" + tag + ">" + WebUtility.HtmlEncode(text ?? string.Empty) + "</" + tag + ">";

            html.Append("<tr>").Append(string.Concat(header.Select(h => cell("th", h)))).Append("</tr>");
            foreach (string[] row in rows)
            {
                html.Append("<tr>").Append(string.Concat(row.Select(t => cell("td", t)))).Append("</tr>");
            }
            if (total != null)
            {
                // The grand total uses th cells, which sets it off like the header.
                html.Append("<tr>").Append(string.Concat(total.Select(t => cell("th", t)))).Append("</tr>");
            }
            return html.Append("</table></body></html>").ToString();
        }
    }

    /// <summary>
    /// Semicolon-separated text with a header line.
    /// </summary>
    public class GridExportCsv : GridExport
    {
        public GridExportCsv(UltraGrid grid) : base(grid)
        {
        }

        /// <summary>
        /// Save-dialog filter: description, then pattern.
        /// </summary>
        public override string FileFilter { get { return "CSV-Dateien|*.csv"; } }

        protected override bool FlatOnly { get { return true; } }

        protected override void Write(string fileName, string[] header, List<string[]> rows, string[] total)
        {
            // Overwrites any existing file; Encoding.UTF8 writes a byte-order mark first.
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                // The header line comes first, then one line per row.
                foreach (string[] line in new[] { header }.Concat(rows))
                {
                    // A field containing ;, ", CR or LF is quoted with inner quotes doubled: a"b;c
                    // becomes "a""b;c".
                    writer.WriteLine(string.Join(";", line.Select(t => t.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0 ? t : "\"" + t.Replace("\"", "\"\"") + "\"")));
                }
            }
        }
    }

    /// <summary>
    /// One element per row, named after the band, holding one element per column named after its
    /// caption (XML-encoded), as DataSet.ReadXml reads it back.
    /// </summary>
    public class GridExportXml : GridExport
    {
        public GridExportXml(UltraGrid grid) : base(grid)
        {
        }

        public override string FileFilter { get { return "XML-Dateien|*.xml"; } }

        protected override bool FlatOnly { get { return true; } }

        protected override void Write(string fileName, string[] header, List<string[]> rows, string[] total)
        {
            // The band key, or "Row" when empty, is encoded into a valid XML name: "Order Items"
            // becomes "Order_x0020_Items".
            string name = XmlConvert.EncodeLocalName(string.IsNullOrEmpty(Grid.DisplayLayout.Bands[0].Key) ? "Row" : Grid.DisplayLayout.Bands[0].Key);

            using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                // Single root element holding all row elements.
                writer.WriteStartElement("Export");
                foreach (string[] row in rows)
                {
                    writer.WriteStartElement(name);
                    for (int i = 0; i < header.Length; i++)
                    {
                        // Captions are encoded the same way. Row values line up with header by
                        // index, because both come from the same column list.
                        writer.WriteElementString(XmlConvert.EncodeLocalName(header[i]), row[i]);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// An HTML table with the Excel meta tags, as the XML viewer's Excel export writes it.
    /// </summary>
    public class GridExportXls : GridExport
    {
        public GridExportXls(UltraGrid grid) : base(grid)
        {
        }

        public override string FileFilter { get { return "Microsoft Excel Dateien|*.xls"; } }

        protected override void Write(string fileName, string[] header, List<string[]> rows, string[] total)
        {
            // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark.
            File.WriteAllText(fileName, Html("<meta name=ProgId content=Excel.Document>\r\n" +
                                             "<meta name=Generator content=\"Microsoft Excel 10\">\r\n" +
                                             "<meta name=Originator content=\"Microsoft Excel 10\">\r\n", header, rows, total), Encoding.Unicode);
        }
    }

    /// <summary>
    /// The rows as a table on landscape A4 pages.
    /// </summary>
    public class GridExportPdf : GridExport
    {
        public GridExportPdf(UltraGrid grid) : base(grid)
        {
        }

        public override string FileFilter { get { return "Adobe Reader Dateien|*.pdf"; } }

        protected override void Write(string fileName, string[] header, List<string[]> rows, string[] total)
        {
            // FileMode.Create replaces an existing file.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                // Same HTML as the XLS export with an empty head; the margin is 50 on the left and
                // 30 on the other sides.
                new HtmlToPdfConverter().Convert(Html(string.Empty, header, rows, total),
                    new PdfConverterSettings { Landscape = true, PageSize = PageSize.A4, Margin = new Padding(50, 30, 30, 30) }, stream);
            }
        }
    }
}

// Stand-in for the maker's HTML-to-PDF converter (Basis.Tools.Output), written from this project's
// calls; the PDF itself is made with PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Basis.Tools.Output
{
    public enum PageSize
    {
        A4
    }

    public class PdfConverterSettings
    {
        public bool Landscape { get; set; }

        public PageSize PageSize { get; set; }

        /// <summary>
        /// Page margins in points.
        /// </summary>
        public Padding Margin { get; set; }
    }

    /// <summary>
    /// Writes the text of an HTML page to PDF: one block per paragraph, heading or line break, and
    /// table rows as rows of equal-width cells; th and headings are bold. Styles and images are dropped.
    /// </summary>
    public class HtmlToPdfConverter
    {
        private const string FONT = "Arial";
        private const double SIZE = 9, PAD = 2;

        private static readonly Regex Skip = new Regex(@"<!--.*?-->|<(head|style|script)\b.*?</\1\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private static readonly Regex Token = new Regex(@"<(/?)(\w+)[^>]*>|[^<]+", RegexOptions.Singleline);
        private static readonly Regex Blocks = new Regex(@"^(p|div|br|h\d|li|ul|ol|hr|body|center|pre|blockquote|dl|dt|dd|form)$");

        /// <summary>
        /// One row of cells (a paragraph is a row of one cell outside any table).
        /// </summary>
        private class Block
        {
            public List<string> Cells = new List<string>();
            public bool Bold;
            public int Table = -1;
        }

        private PdfDocument _Document;
        private PdfConverterSettings _Settings;
        private XGraphics _Gfx;
        private double _Y, _Bottom, _Width;

        public void Convert(string html, PdfConverterSettings settings, Stream output)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new UnixFontResolver();
            }

            List<Block> blocks = Parse(html ?? string.Empty);
            Dictionary<int, int> columns = new Dictionary<int, int>();
            foreach (Block b in blocks)
            {
                int n;
                columns.TryGetValue(b.Table, out n);
                columns[b.Table] = Math.Max(n, b.Cells.Count);
            }

            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.WinAnsi);
            XFont normal = new XFont(FONT, SIZE, XFontStyleEx.Regular, options);
            XFont bold = new XFont(FONT, SIZE, XFontStyleEx.Bold, options);

            using (_Document = new PdfDocument())
            {
                _Settings = settings;
                AddPage();

                foreach (Block b in blocks)
                {
                    XFont font = b.Bold ? bold : normal;
                    double lineHeight = font.GetHeight();
                    double cellWidth = _Width / (b.Table < 0 ? 1 : columns[b.Table]);
                    List<List<string>> lines = new List<List<string>>();
                    int count = 1;

                    foreach (string cell in b.Cells)
                    {
                        lines.Add(Wrap(cell, font, cellWidth - 2 * PAD));
                        count = Math.Max(count, lines[lines.Count - 1].Count);
                    }

                    double height = count * lineHeight + 2 * PAD;
                    if (_Y + height > _Bottom && _Y > settings.Margin.Top)
                    {
                        AddPage();
                    }

                    for (int i = 0; i < lines.Count; i++)
                    {
                        double x = settings.Margin.Left + i * cellWidth;
                        if (b.Table >= 0)
                        {
                            _Gfx.DrawRectangle(XPens.Gray, x, _Y, cellWidth, height);
                        }
                        for (int j = 0; j < lines[i].Count; j++)
                        {
                            _Gfx.DrawString(lines[i][j], font, XBrushes.Black, x + PAD, _Y + PAD + j * lineHeight, XStringFormats.TopLeft);
                        }
                    }
                    _Y += height;
                }

                _Gfx.Dispose();
                _Gfx = null;
                _Document.Save(output, false);
            }
        }

        private void AddPage()
        {
            PdfPage page = _Document.AddPage();
            page.Size = (PdfSharp.PageSize)Enum.Parse(typeof(PdfSharp.PageSize), _Settings.PageSize.ToString());
            page.Orientation = _Settings.Landscape ? PdfSharp.PageOrientation.Landscape : PdfSharp.PageOrientation.Portrait;

            _Gfx?.Dispose();
            _Gfx = XGraphics.FromPdfPage(page);
            _Y = _Settings.Margin.Top;
            _Bottom = page.Height.Point - _Settings.Margin.Bottom;
            _Width = page.Width.Point - _Settings.Margin.Left - _Settings.Margin.Right;
        }

        private List<string> Wrap(string text, XFont font, double width)
        {
            List<string> lines = new List<string>();
            string line = string.Empty;

            foreach (string word in text.Split(' '))
            {
                string next = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && _Gfx.MeasureString(next, font).Width > width)
                {
                    lines.Add(line);
                    next = word;
                }
                line = next;
            }
            lines.Add(line);
            return lines;
        }

        private static List<Block> Parse(string html)
        {
            List<Block> blocks = new List<Block>();
            Block row = null;
            string text = string.Empty;
            bool bold = false;
            int table = -1, tables = 0;
            Stack<int> outer = new Stack<int>();

            // Ends the open row (pending text as its last cell), or the pending text as a paragraph.
            Action flush = () =>
            {
                Block b = row ?? new Block { Bold = bold };
                if (text.Trim().Length > 0)
                {
                    b.Cells.Add(text.Trim());
                }
                if (b.Cells.Count > 0)
                {
                    blocks.Add(b);
                }
                row = null;
                text = string.Empty;
            };

            foreach (Match t in Token.Matches(Skip.Replace(html, " ")))
            {
                string tag = t.Groups[2].Value.ToLowerInvariant();
                bool close = t.Groups[1].Value == "/";

                if (!t.Groups[2].Success)
                {
                    text += WebUtility.HtmlDecode(Regex.Replace(t.Value, @"\s+", " ")).Replace('\u00a0', ' ');
                }
                else if ((tag == "td" || tag == "th") && row != null)
                {
                    if (close || text.Trim().Length > 0)
                    {
                        row.Cells.Add(text.Trim());
                        row.Bold |= tag == "th";
                    }
                    text = string.Empty;
                }
                else if (tag == "tr" || tag == "table" || tag == "td" || tag == "th")
                {
                    flush();
                    if (tag == "tr" && !close)
                    {
                        row = new Block { Table = table };
                    }
                    else if (tag == "table" && !close)
                    {
                        outer.Push(table);
                        table = tables++;
                    }
                    else if (tag == "table")
                    {
                        table = outer.Count > 0 ? outer.Pop() : -1;
                    }
                }
                else if (Blocks.IsMatch(tag))
                {
                    if (row == null)
                    {
                        flush();
                        bold = tag[0] == 'h' && tag != "hr" && !close;
                    }
                    text += " ";
                }
            }
            flush();
            return blocks;
        }

        /// <summary>
        /// Serves DejaVu Sans (regular and bold, italic simulated) from /usr/share/fonts for any family.
        /// </summary>
        private class UnixFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans", false, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(Directory.GetFiles("/usr/share/fonts", faceName + ".ttf", SearchOption.AllDirectories)[0]);
            }
        }
    }
}

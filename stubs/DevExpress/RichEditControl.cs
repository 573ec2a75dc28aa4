// Stand-in for the DevExpress rich-edit printing, written from this project's calls.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Net;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    /// <summary>Holds an HTML document with its page settings and prints its text.</summary>
    public class RichEditControl
    {
        public Document Document { get; } = new Document();
        public string HtmlText { get; set; }

        /// <summary>Prints the document's text on the default printer with the first section's page settings.</summary>
        public void Print()
        {
            var section = Document.Sections[0];
            var paragraphs = ToText(HtmlText).Split('\n');
            int next = 0;
            using (var document = new PrintDocument())
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            using (var format = new StringFormat(StringFormatFlags.NoClip))
            {
                foreach (PaperSize size in document.PrinterSettings.PaperSizes)
                {
                    if (size.Kind == section.Page.PaperKind)
                        document.DefaultPageSettings.PaperSize = size;
                }
                document.DefaultPageSettings.Landscape = section.Page.Landscape;
                // Margins are in document units (1/300 inch); PrintDocument counts in 1/100 inch.
                var margins = section.Margins;
                document.DefaultPageSettings.Margins = new Margins((int)(margins.Left / 3), (int)(margins.Right / 3), (int)(margins.Top / 3), (int)(margins.Bottom / 3));
                format.SetTabStops(0, new[] { 100f });
                document.PrintPage += (s, e) =>
                {
                    var bounds = e.MarginBounds;
                    float y = bounds.Top;
                    while (next < paragraphs.Length)
                    {
                        var height = e.Graphics.MeasureString(paragraphs[next], font, bounds.Width, format).Height;
                        if (y + height > bounds.Bottom && y > bounds.Top)
                            break;
                        e.Graphics.DrawString(paragraphs[next++], font, Brushes.Black, new RectangleF(bounds.Left, y, bounds.Width, height), format);
                        y += height;
                    }
                    e.HasMorePages = next < paragraphs.Length;
                };
                document.Print();
            }
        }

        /// <summary>Plain text of an HTML page: blocks and table rows become lines, cells are separated by tabs.</summary>
        private static string ToText(string html)
        {
            var text = Regex.Replace(html ?? string.Empty, @"<(head|style|script)\b.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<(br|hr|/p|/div|/tr|/h\d|/li|/table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return WebUtility.HtmlDecode(text).Trim();
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Document
    {
        /// <summary>The document's sections; there is always one.</summary>
        public Section[] Sections { get; } = { new Section() };
    }

    public class Section
    {
        public SectionPage Page { get; } = new SectionPage();
        public SectionMargins Margins { get; } = new SectionMargins();
    }

    public class SectionPage
    {
        public PaperKind PaperKind { get; set; }
        public bool Landscape { get; set; }
    }

    /// <summary>Page margins in document units (1/300 inch).</summary>
    public class SectionMargins
    {
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }
}

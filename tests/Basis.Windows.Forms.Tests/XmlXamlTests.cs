/*
 * Tests the XML viewer, which renders XML through an XSLT stylesheet and turns link clicks into
 * PageRequest events, and its file-based source, including two runs of the asynchronous
 * transformation that overlap. It also drives the XAML-defined Infragistics grid through a test
 * XamlDataAgent. The Xslt stylesheet, Show, Wait and Source are shared by the viewer tests: Source
 * compiles Xslt for an XML string, Show hosts a control in a visible form, and Wait pumps messages
 * until rendering catches up. The XAML tests fill the Layout template with cell markup and check
 * cell text, sizes, styles and edit callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Basis.Windows.Forms.Resources;
using Basis.Windows.Forms.XamlBrowser;
using Basis.Windows.Forms.XmlBrowser;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class XmlXamlTests
    {
        internal const string Xslt =
            "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='html'/>" +
            "<xsl:template match='/'><HTML><HEAD><title>Liste</title></HEAD><body><h1>Liste</h1><table>" +
            "<xsl:for-each select='list/item'><tr><td><a href='http://page{@id}/?id={@id}'><xsl:value-of select='.'/></a></td><td><xsl:value-of select='@id'/></td></tr></xsl:for-each>" +
            "</table></body></HTML></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// Pumps the message loop for at most 500 rounds of 10 ms. It returns quietly on timeout,
        /// and the assertions that follow report the failure.
        /// </summary>
        internal static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The single DoEvents lets pending handle-creation and layout messages run before the
        /// caller touches the control.
        /// </summary>
        internal static System.Windows.Forms.Form Show(Control control)
        {
            var form = new System.Windows.Forms.Form { Width = 500, Height = 400 };
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Loads the XML and compiles Xslt anew on each call, so every source gets its own document
        /// and transform.
        /// </summary>
        internal static XmlViewerSource Source(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var layout = new XslCompiledTransform();
            layout.Load(XmlReader.Create(new StringReader(Xslt)));
            return new XmlViewerSource { XslLayout = layout, XmlDocument = doc };
        }

        [Fact]
        public void ViewerShowsXmlThroughXsltAndRaisesLinksAsPageRequests()
        {
            var viewer = new XmlViewer();
            using (Show(viewer))
            {
                // Before any DataSource is set, the viewer shows the HTML_NoData resource text.
                Assert.Equal(Strings.HTML_NoData, viewer.DocumentText);
                viewer.DataSource = Source("<list><item id='2'>Zwei</item></list>");
                Wait(() => viewer.DocumentText.Contains("Zwei"));
                Assert.Contains("<a href=\"http://page2/?id=2\">Zwei</a>", viewer.DocumentText);

                // A link is cancelled and raised; the host shows the next page.
                var requests = new List<string>();
                viewer.PageRequest += (s, e) =>
                {
                    requests.Add(e.Url + "|" + e.Query + "|" + e.Scheme);
                    viewer.DataSource = Source("<list><item id='3'>Drei</item></list>");
                };
                // EmbeddedControl is non-public, so reflection fetches the inner WebBrowser.
                // OnNavigating is protected and is invoked directly to simulate two navigations.
                var browser = (WebBrowser)typeof(EmbedControlHost).GetProperty("EmbeddedControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer);
                MethodInfo navigating = typeof(WebBrowser).GetMethod("OnNavigating", BindingFlags.NonPublic | BindingFlags.Instance);
                var link = new WebBrowserNavigatingEventArgs(new Uri("http://page2/?id=2"), "");
                var blank = new WebBrowserNavigatingEventArgs(new Uri("about:blank"), "");
                // The http link is cancelled and raised as a PageRequest with host, query and
                // scheme split apart ("page2|?id=2|http"). about:blank passes through uncancelled
                // and raises nothing, which is why requests has one entry.
                navigating.Invoke(browser, new object[] { link });
                navigating.Invoke(browser, new object[] { blank });
                Wait(() => viewer.DocumentText.Contains("Drei"));

                Assert.True(link.Cancel);
                Assert.False(blank.Cancel);
                Assert.Equal(new[] { "page2|?id=2|http" }, requests);
                Assert.Contains("Drei", viewer.DocumentText);
            }
        }

        [Fact]
        public void FileSourceReadsPathsWithSpaces()
        {
            // The directory and data file names contain spaces, and the data file name also has a
            // non-ASCII letter, so the Uri-to-path handling is exercised; the Guid keeps parallel
            // runs apart.
            string dir = Path.Combine(Path.GetTempPath(), "xml viewer " + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "daten ä.xml"), "<list><item id='1'>Eins</item></list>");
            File.WriteAllText(Path.Combine(dir, "layout.xslt"), Xslt);

            var source = new XmlViewerFileSource(new Uri(Path.Combine(dir, "daten ä.xml")), new Uri(Path.Combine(dir, "layout.xslt")), false);

            Assert.Contains("Eins", source.Output);
            // The directory is deleted only when the assertion passes.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AsyncFileSourceEndsWithTheLastDataFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xml viewer " + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            // 50000 items make the first transformation slow enough to still be running when the
            // second file is set.
            File.WriteAllText(Path.Combine(dir, "gross.xml"), "<list>" + string.Concat(Enumerable.Repeat("<item id='1'>Alt</item>", 50000)) + "</list>");
            File.WriteAllText(Path.Combine(dir, "klein.xml"), "<list><item id='2'>Neu</item></list>");
            File.WriteAllText(Path.Combine(dir, "layout.xslt"), Xslt);
            var source = new XmlViewerFileSource(new Uri(Path.Combine(dir, "klein.xml")), new Uri(Path.Combine(dir, "layout.xslt")), false) { RunGenerationAsync = true };
            int changes = 0;
            // ContentChanged may be raised on a worker thread, hence the interlocked counter.
            source.ContentChanged += delegate { Interlocked.Increment(ref changes); };

            // The long transformation of the first file must not end after, and over, the second.
            source.DataFile = new Uri(Path.Combine(dir, "gross.xml"));
            // The pause gives the slow transformation time to start before it is superseded.
            Thread.Sleep(100);
            source.DataFile = new Uri(Path.Combine(dir, "klein.xml"));
            // Two notifications are expected, one for each DataFile assignment; Output must then
            // hold the small file's content.
            Wait(() => changes == 2);

            Assert.Contains("Neu", source.Output);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ViewerBorderComesBack()
        {
            var viewer = new XmlViewer { BorderWidth = 2 };
            // Hiding the border sets BorderWidth to 0, and showing it again restores the earlier
            // 2.
            viewer.ShowBorder = false;
            Assert.Equal(0, viewer.BorderWidth);
            viewer.ShowBorder = true;
            Assert.Equal(2, viewer.BorderWidth);
        }

        /// <summary>
        /// The Header style sets bold text and right alignment; the header cell's appearance is
        /// later checked for both.
        /// </summary>
        private const string Styles =
            "<ResourceDictionary xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'><Style x:Key='Header'>" +
            "<Setter Property='FontWeight' Value='Bold'/><Setter Property='TextAlignment' Value='Right'/></Style></ResourceDictionary>";

        /// <summary>
        /// The merged dictionary's Source 'styles.xaml' is resolved through the agent. Columns are
        /// 100 px, 2* and *, and rows are Auto and 40 px. Layout may contain no brace except {0},
        /// because string.Format parses it, while the braces in Cells are safe as an argument.
        /// </summary>
        private const string Layout =
            "<Window xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'><Window.Resources><ResourceDictionary><ResourceDictionary.MergedDictionaries>" +
            "<ResourceDictionary Source='styles.xaml'/></ResourceDictionary.MergedDictionaries></ResourceDictionary></Window.Resources><Grid>" +
            "<Grid.ColumnDefinitions><ColumnDefinition Width='100'/><ColumnDefinition Width='2*'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions>" +
            "<Grid.RowDefinitions><RowDefinition Height='Auto'/><RowDefinition Height='40'/></Grid.RowDefinitions>{0}</Grid></Window>";

        /// <summary>
        /// Row 0 holds a header spanning two columns and a Total cell tagged 'sum'. Row 1 holds a
        /// caption, the Amount numeric box and the Note text box with a default text.
        /// </summary>
        private const string Cells =
            "<TextBlock Grid.ColumnSpan='2' Style='{StaticResource Header}'>Kopf</TextBlock><TextBlock Grid.Column='2' Name='Total' Tag='sum'/>" +
            "<TextBlock Grid.Row='1'>Betrag</TextBlock><NumericBox Grid.Row='1' Grid.Column='1' Name='Amount'/><TextBox Grid.Row='1' Grid.Column='2' Name='Note' Text='vorgabe'/>";

        /// <summary>
        /// A test agent: ResolveElementValue looks names up in Values and returns null when absent,
        /// edits are logged in Inputs as "Name=value", and only 'styles.xaml' resolves to the
        /// Styles dictionary. Update exposes the protected OnAfterCellsUpdated.
        /// </summary>
        private class Agent : XamlDataAgent
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
            public readonly List<string> Inputs = new List<string>();

            public override string ResolveElementValue(XamlUIElement element)
            {
                string value;
                return Values.TryGetValue(element.Name, out value) ? value : null;
            }

            public override void OnElementValueInput(XamlUIElement element, object value)
            {
                Inputs.Add(element.Name + "=" + value);
            }

            public override XmlDocument ResolveStyleResource(string fileName)
            {
                var doc = new XmlDocument();
                doc.LoadXml(fileName == "styles.xaml" ? Styles : "<none/>");
                return doc;
            }

            public void Update(params XamlCellDefinition[] cells)
            {
                OnAfterCellsUpdated(cells);
            }
        }

        /// <summary>
        /// Flattens the UI element tree depth-first, each element before its children.
        /// </summary>
        private static IEnumerable<UIElement> Elements(UIElement element)
            => new[] { element }.Concat(element.ChildElements.SelectMany(Elements));

        [Fact]
        public void XamlGridLaysOutCellsAndReportsEdits()
        {
            var agent = new Agent { StyleDefinition = string.Format(Layout, Cells) };
            agent.Values["Total"] = "12,50";
            agent.Values["Amount"] = "3";
            var grid = new XamlDataGridView { Width = 400, Height = 200 };
            using (Show(grid))
            {
                grid.DataAgent = agent;

                Assert.Equal(2, grid.Rows.Count);
                // The cell covered by the header span shows "". Total and Amount take their text
                // from Values, while Note has no entry and keeps its markup text "vorgabe".
                Assert.Equal(new[] { "Kopf", "", "12,50", "Betrag", "3", "vorgabe" }, grid.Rows.SelectMany(r => r.Cells.Select(c => c.Text)).ToArray());
                var columns = grid.DisplayLayout.Bands[0].Columns;
                Assert.Equal(100, columns[0].Width);
                // The star columns share the remaining width 2:1, with 2 px of slack for rounding.
                Assert.InRange(columns[1].Width - 2 * columns[2].Width, -2, 2);
                // The columns end at the visible edge; the row with a pixel height has it.
                UIElement note = Elements(grid.DisplayLayout.UIElement).First(e => e is CellUIElement && e.GetContext(typeof(UltraGridCell)) == grid.Rows[1].Cells[2]);
                Assert.Equal(grid.ClientSize.Width, note.Rect.Right);
                Assert.Equal(40, note.Rect.Height);
                Assert.Equal(DefaultableBoolean.True, grid.Rows[0].Cells[0].Appearance.FontData.Bold);
                Assert.Equal(HAlign.Right, grid.Rows[0].Cells[0].Appearance.TextHAlign);
                Assert.Equal(Infragistics.Win.UltraWinGrid.ColumnStyle.Double, grid.Rows[1].Cells[1].Style);
                // TextBlock cells are read-only; the NumericBox and TextBox cells can be edited.
                Assert.Equal(new[] { false, true, true }, grid.Rows[1].Cells.Select(c => c.CanEnterEditMode).ToArray());

                // The spanning header covers its neighbour.
                UIElement head = Elements(grid.DisplayLayout.UIElement).First(e => e is CellUIElement && e.GetContext(typeof(UltraGridCell)) == grid.Rows[0].Cells[0]);
                // The header's element is the two spanned columns wide, minus 2 px.
                Assert.Equal(columns[0].Width + columns[1].Width - 2, head.Rect.Width);

                // A user edit reaches the agent through OnElementValueInput.
                grid.Rows[1].Cells[2].Value = "neu";
                Assert.Equal(new[] { "Note=neu" }, agent.Inputs);

                agent.Values["Total"] = "99";
                agent.Values["Amount"] = "7";
                // Cells can be addressed by tag (null row, "sum") or by row and column (1, 1). The
                // refreshed values show without being reported back as input, so Inputs keeps one
                // entry.
                agent.Update(new XamlCellDefinition(null, "sum"), new XamlCellDefinition(1, 1));
                Assert.Equal("99", grid.Rows[0].Cells[2].Text);
                Assert.Equal("7", grid.Rows[1].Cells[1].Text);
                Assert.Single(agent.Inputs);

                // Assigning a new StyleDefinition rebuilds the grid from the new markup.
                agent.StyleDefinition = string.Format(Layout, "<TextBlock>Neu</TextBlock>");
                Assert.Equal("Neu", grid.Rows[0].Cells[0].Text);
            }
        }

        [Theory]
        [InlineData("TextBox")]
        [InlineData("NumericBox")]
        public void XamlInputCellsTakeTheirTextFromATextElement(string box)
        {
            // The cell text comes from a nested Text element instead of a Text attribute, for both
            // box kinds.
            var agent = new Agent { StyleDefinition = string.Format(Layout, "<" + box + " Grid.Column='1'><Text>4,5</Text></" + box + ">") };
            var grid = new XamlDataGridView { Width = 400, Height = 200 };
            using (Show(grid))
            {
                grid.DataAgent = agent;

                Assert.Equal("4,5", grid.Rows[0].Cells[1].Text);
            }
        }

        /// <summary>
        /// Row 2 lies past the two defined rows, and column 2 with span 2 reaches past the three
        /// columns. Constructing the layout holder throws ApplicationException with the matching
        /// message.
        /// </summary>
        [Theory]
        [InlineData("<TextBlock Grid.Row='2'>x</TextBlock>", "Rowindex invalid!")]
        [InlineData("<TextBlock Grid.Column='2' Grid.ColumnSpan='2'>x</TextBlock>", "Columnindex invalid!")]
        public void XamlCellsOutsideTheGridAreRefused(string cell, string message)
        {
            var agent = new Agent { StyleDefinition = string.Format(Layout, cell) };

            Assert.Equal(message, Assert.Throws<ApplicationException>(() => new XamlLayoutHolder(agent)).Message);
        }
    }
}

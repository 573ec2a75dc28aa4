/*
 * Builds a demonstration window for the library's controls. A top tool strip holds a style toggle
 * and a close command. Below it, a navigator has three groups: an item grid, input fields with
 * validation inside a tab strip, and an XML viewer rendered through XSLT. Every control is created
 * and wired in Main before Application.Run, so after the form appears only the commands and user
 * input change anything.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Basis.Windows.Forms.Browser;
using Basis.Windows.Forms.Commands;
using Basis.Windows.Forms.GroupBox;
using Basis.Windows.Forms.Navigator;
using Basis.Windows.Forms.Renderer;
using Basis.Windows.Forms.TabStrip;
using Basis.Windows.Forms.Validation;
using Basis.Windows.Forms.XmlBrowser;

namespace Basis.Windows.Forms.Example
{
    internal static class Program
    {
        /// <summary>
        /// XSLT 1.0 stylesheet for the viewer: a heading, then one paragraph for each item element
        /// anywhere in the document, holding that element's text; with the XML loaded below that
        /// gives two paragraphs.
        /// </summary>
        private const string Layout = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'>"
            + "<html><body><h3>Artikel</h3><xsl:for-each select='//item'><p><xsl:value-of select='.'/></p></xsl:for-each></body></html></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Passing blue anywhere on the command line starts in the blue style; otherwise the
            // style is left as it is.
            if (Array.IndexOf(args, "blue") >= 0)
                StyleManager.Style = StyleManager.Styles.Blue;
            var form = new Form { Text = "Basis.Windows.Forms", Width = 1000, Height = 650 };
            var commands = new CommandCollection();
            commands.Add(new CommandButton("Style", "Stil wechseln")).Executed += delegate
            {
                // The toggle knows only Blue and Default, so from any other style the first click
                // goes to Blue.
                StyleManager.Style = StyleManager.Style == StyleManager.Styles.Blue ? StyleManager.Styles.Default : StyleManager.Styles.Blue;
            };
            commands.Add(new CommandButton("Close", "Schließen", Keys.Alt | Keys.F4)).Executed += delegate { form.Close(); };

            var table = new DataTable("Artikel");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Preis", typeof(decimal));
            table.Columns.Add("Lieferbar", typeof(bool));
            table.Rows.Add("Apfel", 1.20m, true);
            table.Rows.Add("Birne", 3.75m, false);
            table.Rows.Add("Kirsche", 6.50m, true);
            var grid = new Browser.DataGridView { Dock = DockStyle.Fill, DataSource = table };
            var gridBar = new System.Windows.Forms.ToolStrip();
            // The grid's own commands go on a separate strip shown with it.
            foreach (CommandBase command in grid.DefaultCommands)
                gridBar.Items.Add(command.ToolStripItem);

            var name = new TextBox { Dock = DockStyle.Top };
            var code = new TextBox { Dock = DockStyle.Top, Text = "ABCD" };
            var validation = new ValidationProvider();
            validation.GetValidationRules(name).Add(new ValidationRuleNotNull());
            // The preset text has four characters against a maximum of 3, and this rule is
            // weighted as a warning.
            validation.GetValidationRules(code).Add(new ValidationRuleLength { MaxLength = 3, Weight = ErrorWeightTypes.Warning });
            var visualizer = new ValidationVisualizer { Provider = validation, Location = new System.Drawing.Point(4, 100) };

            var tabs = new TabStrip.TabStrip { Dock = DockStyle.Fill };
            tabs.TabPages.Add(new TabStripPage { Text = "Eingaben" });
            tabs.TabPages.Add(new TabStripPage { Text = "Gruppen" });
            // Docking runs from the last child to the first, so the separation bar lands at the
            // top, then name, then code; the visualizer is not docked and stays at its Location.
            tabs.TabPages[0].Controls.AddRange(new Control[] { visualizer, code, name, new SeparationBar { Text = "Eingaben", Dock = DockStyle.Top } });
            var groups = new ExpandableGroupBox { Dock = DockStyle.Top };
            groups.Groups.Add(new GroupPanel("A", "Gruppe A"));
            groups.Groups.Add(new GroupPanel("B", "Gruppe B"));
            tabs.TabPages[1].Controls.Add(groups);
            // Runs the rules once, after the controls are in place and before any input.
            validation.Validate();

            var xslt = new XslCompiledTransform();
            xslt.Load(XmlReader.Create(new StringReader(Layout)));
            var xml = new XmlDocument();
            xml.LoadXml("<list><item>Apfel</item><item>Birne</item></list>");
            var viewer = new XmlViewer { Dock = DockStyle.Fill, DataSource = new XmlViewerSource { XmlDocument = xml, XslLayout = xslt } };
            var viewerBar = new System.Windows.Forms.ToolStrip();
            foreach (CommandBase command in viewer.DefaultCommands)
                viewerBar.Items.Add(command.ToolStripItem);

            var navigator = new OutlookNavigator { Dock = DockStyle.Fill };
            var pages = new[] { new NavigatorGroup { Key = "Grid", Text = "Daten" }, new NavigatorGroup { Key = "Inputs", Text = "Eingaben" }, new NavigatorGroup { Key = "Xml", Text = "XML" } };
            foreach (var page in pages)
                navigator.Groups.Add(page);
            // The Fill grid comes first so it docks last and takes the room the caption and the
            // tool strip leave.
            pages[0].Controls.AddRange(new Control[] { grid, gridBar, new CaptionPanel { Dock = DockStyle.Top, Text = "Artikel" } });
            pages[1].Controls.Add(tabs);
            pages[2].Controls.AddRange(new Control[] { viewer, viewerBar });

            var toolStrip = new System.Windows.Forms.ToolStrip();
            foreach (CommandBase command in commands)
                toolStrip.Items.Add(command.ToolStripItem);
            // The navigator fills what the top tool strip leaves.
            form.Controls.AddRange(new Control[] { navigator, toolStrip });
            Application.Run(form);
        }
    }
}

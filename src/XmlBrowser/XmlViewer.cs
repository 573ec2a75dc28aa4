/*
 * WinForms control that shows HTML from an XmlViewerBaseSource in an embedded WebBrowser and can
 * export or print that HTML. Assigning DataSource subscribes to the source's ContentChanged event.
 * Each Output then goes through Populate, which marshals to the UI thread and writes the page with
 * SetDocumentText. SetDocumentText also keeps the text in DocumentText, the copy that every export
 * reads. Link clicks are cancelled and raised as PageRequest events instead of navigating. An
 * export command sets _ExportType; Export then writes directly or opens an ExportDialog that calls
 * back into IExport.Run, which switches on that stored type.
 */
#region Using Directives


using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Basis.Tools.Output;
using Basis.Windows.Forms.Commands;
using Basis.Windows.Forms.Export;
using Basis.Windows.Forms.Resources;
using Basis.Windows.Forms.XmlBrowser;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System.Text.RegularExpressions;

#endregion

namespace Basis.Windows.Forms.XmlBrowser
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TreeView))]
    public class XmlViewer : EmbedControlHost, IExport
    {
        #region Constants

        /// <summary>
        /// OnCommandExecuted matches these keys. CMD_EXPORT is only the parent menu and has no
        /// handler case.
        /// </summary>
        private const string CMD_EXPORT = "Export";
        private const string CMD_EXPORTHTML = "Export_Html";
        private const string CMD_EXPORTWORD = "Export_Word";
        private const string CMD_EXPORTPDF = "Export_Pdf";
        private const string CMD_EXPORTEXCEL = "Export_Excel";
        private const string CMD_EXPORTPRINTER = "Export_Printer";

        #endregion



        #region Private Fields

        /// <summary>
        /// The current source. Its ContentChanged handler stays attached only while the source is
        /// assigned here.
        /// </summary>
        private XmlViewerBaseSource _DataSource;
        private WebBrowser _Browser;
        /// <summary>
        /// A new dialog is created for each dialog export and disposed as soon as ShowDialog
        /// returns.
        /// </summary>
        private ExportDialog _ExportDialog;

        private bool _Border;
        /// <summary>
        /// Width saved when the border is hidden, so that ShowBorder can restore it.
        /// </summary>
        private int _ShownBorderWidth;
        /// <summary>
        /// Shared by SetDocumentText and OnBrowserDocumentCompleted so that the context-menu
        /// handler is attached to the document only once.
        /// </summary>
        private bool _DocumentCreated;

        private string _DefaultPath;

        /// <summary>
        /// Format of the current export. IExport.Run and FileFilter read it, so Export must set it
        /// before either is used.
        /// </summary>
        private ExportTypes _ExportType;
        private SetExportState _SetExportStateMethod;
        /// <summary>
        /// Holds ExportSuccess, or the exception message from the last Run.
        /// </summary>
        private string _ExportResultMessage;

        /// <summary>
        /// Target of the last export, also exposed as IExport.LastFile.
        /// </summary>
        private string _ExportFile;

        #endregion
        
        #region Constructor


        public XmlViewer()
        {
            Initialize();
        }


        #endregion

        #region Initialization


        private void Initialize()
        {
            _Border = true;

            _Browser = new WebBrowser();
            // Navigating is hooked so that link clicks become PageRequest events instead of page
            // loads.
            _Browser.Navigating += OnBrowserNavigating;
            _Browser.DocumentCompleted += OnBrowserDocumentCompleted;
            _Browser.Dock = DockStyle.Fill;

            // Exports start in the user's personal folder until a successful file export moves the
            // start folder.
            _DefaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            EmbeddedControl = _Browser;

            CreateDefaultCommands();
        }


        protected override void Dispose(bool disposing)
        {

            // The handlers are removed before base disposal, so that the browser and the source
            // stop calling into this control.
            if(_Browser != null)
            {
                _Browser.DocumentCompleted -= OnBrowserDocumentCompleted;
                _Browser.Navigating -= OnBrowserNavigating;
            }

            if(_DataSource != null)
            {
                _DataSource.ContentChanged -= OnContentChanged;
            }

            base.Dispose(disposing);
        }


        private void CreateDefaultCommands()
        {
            // A single Export button with five sub-commands. HTML is the only one without an icon,
            // so it uses the overload without one.
            DefaultCommands = new CommandCollection();

            CommandButton exportCommand = new CommandButton(CMD_EXPORT, Strings.DGV_Export);

            exportCommand.Commands.Add(BuildCommand(CMD_EXPORTPDF, Strings.DGV_ExportPDF, Keys.None, Images.ExportPDF));
            exportCommand.Commands.Add(BuildCommand(CMD_EXPORTEXCEL, Strings.DGV_ExportExcel, Keys.None, Images.ExportExcel));
            exportCommand.Commands.Add(BuildCommand(CMD_EXPORTWORD, Strings.DGV_ExportWord, Keys.None, Images.ExportWord));
            exportCommand.Commands.Add(BuildCommand(CMD_EXPORTHTML, Strings.DGV_ExportHTML, Keys.None));
            exportCommand.Commands.Add(BuildCommand(CMD_EXPORTPRINTER, Strings.DGV_ExportPrinter, Keys.None, Images.Print));

            DefaultCommands.Add(exportCommand);
        }

        /// <summary>
        /// Both overloads attach OnCommandExecuted, which dispatches on the command key.
        /// </summary>
        private CommandBase BuildCommand(string key, string text, Keys shortCut)
        {
            CommandButton command = new CommandButton(key, text, shortCut);
            command.Executed += OnCommandExecuted;

            return command;
        }

        private CommandBase BuildCommand(string key, string text, Keys shortCut, Icon icon)
        {
            CommandButton command = new CommandButton(key, text, shortCut, icon);
            command.Executed += OnCommandExecuted;

            return command;
        }

        #endregion

        #region Private Methods



        private void WireSource()
        {
            // A new source that already has Output is shown at once. Later changes arrive through
            // ContentChanged.
            if(_DataSource != null)
            {
                _DataSource.ContentChanged += OnContentChanged;

                if(_DataSource.Output != null)
                {
                    Populate(_DataSource.Output);
                }
            }
        }

        private void UnwireSource()
        {
            // Only the handler is detached; the old source itself is left alone.
            if(_DataSource != null)
            {
                _DataSource.ContentChanged -= OnContentChanged;
            }
        }

        private delegate void PopulateDelegate(string output);

        /// <summary>
        /// Sources may raise ContentChanged off the UI thread. When InvokeRequired is true, Invoke
        /// re-enters this method on the UI thread and waits for it to finish.
        /// </summary>
        private void Populate(string output)
        {
            if(InvokeRequired)
            {
                Invoke(new PopulateDelegate(Populate), output);
                return;
            }

            if(!_Browser.IsDisposed)
            {
                // A null or empty output shows the no-data page instead.
                string text = !string.IsNullOrEmpty(output) ? output : GetNoDataMessage();

                SetDocumentText(text);
            }
        }

        /// <summary>
        /// Print and any other type give null. Export handles Print before it asks for an
        /// extension.
        /// </summary>
        private static string GetFileFilter(ExportTypes type)
        {
            switch (type)
            {
                case ExportTypes.Html:
                    return "HTML-Dateien|*.html";
                case ExportTypes.Word:
                    return "Microsoft Word Dateien|*.doc";
                case ExportTypes.Excel:
                    return "Microsoft Excel Dateien|*.xls";
                case ExportTypes.Pdf:
                    return "Adobe Reader Dateien|*.pdf";
                default:
                    return null;
            }
        }

        private static string GetFileExtension(ExportTypes type)
        {
            switch (type)
            {
                case ExportTypes.Html:
                    return ".html";
                case ExportTypes.Word:
                    return ".doc";
                case ExportTypes.Excel:
                    return ".xls";
                case ExportTypes.Pdf:
                    return ".pdf";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes DocumentText unchanged as UTF-16 with a byte-order mark, overwriting any existing
        /// file.
        /// </summary>
        private void ExportHtml(string filename)
        {
            using (StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.Unicode))
            {
                writer.Write(DocumentText);
                writer.Flush();
            }
        }

        /// <summary>
        /// The text is stored before the browser is touched, so exports see it even if the browser
        /// write throws. Such exceptions are caught and ignored, and the caller never sees them.
        /// </summary>
        private void SetDocumentText(string text)
        {
            DocumentText = text;
            try
            {
                // With a live document the page is rewritten in place with OpenNew and Write, and
                // the context-menu handler is attached after the first such write. Without a
                // document, setting the browser's DocumentText loads the page instead.
                if (_Browser.Document != null)
                {
                    _Browser.Document.OpenNew(true);
                    _Browser.Document.Write(text);

                    if (_DocumentCreated)
                    {
                        return;
                    }

                    _DocumentCreated = true;
                    _Browser.Document.ContextMenuShowing += OnDocumentContextMenuShowing;
                }
                else
                {
                    _Browser.DocumentText = text;
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Writes the HTML with Word meta tags injected so Word opens the .doc file as its own
        /// document. The tags go right after the first lowercase head tag, or a new head is added
        /// after the html tag; the match ignores case.
        /// </summary>
        private void ExportWord(string filename)
        {
            string text = DocumentText;

            if (text.IndexOf("<head>", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // Example: for "<HTML><HEAD><TITLE>", the match at index 6 plus its length of 6
                // puts the tags at index 12, right after "<HEAD>".
                text = text.Insert(text.IndexOf("<head>", StringComparison.OrdinalIgnoreCase) + "<head>".Length, "<meta name=ProgId content=Word.Document>\r\n" +
                                                                              "<meta name=Generator content=\"Microsoft Word 10\">\r\n" +
                                                                              "<meta name=Originator content=\"Microsoft Word 10\">\r\n");
            }
            else if (text.IndexOf("<html>", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                text = text.Insert(text.IndexOf("<html>", StringComparison.OrdinalIgnoreCase) + "<html>".Length, "<head>\r\n" +
                                                                              "<meta name=ProgId content=Word.Document>\r\n" +
                                                                              "<meta name=Generator content=\"Microsoft Word 10\">\r\n" +
                                                                              "<meta name=Originator content=\"Microsoft Word 10\">\r\n</head>\r\n");
            }

            // When neither tag is found, the HTML is written unchanged.
            using(StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.Unicode))
            {
                writer.Write(text);
                writer.Flush();
            }
        }

        /// <summary>
        /// Same insertion as ExportWord, with the Excel.Document program id tags, written as UTF-16
        /// over any existing file.
        /// </summary>
        private void ExportExcel(string filename)
        {
            string text = DocumentText;

            if (text.IndexOf("<head>", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                text = text.Insert(text.IndexOf("<head>", StringComparison.OrdinalIgnoreCase) + "<head>".Length, "<meta name=ProgId content=Excel.Document>\r\n" +
                                                                              "<meta name=Generator content=\"Microsoft Excel 10\">\r\n" +
                                                                              "<meta name=Originator content=\"Microsoft Excel 10\">\r\n");
            }
            else if (text.IndexOf("<html>", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                text = text.Insert(text.IndexOf("<html>", StringComparison.OrdinalIgnoreCase) + "<html>".Length, "<head>\r\n" +
                                                                              "<meta name=ProgId content=Excel.Document>\r\n" +
                                                                              "<meta name=Generator content=\"Microsoft Excel 10\">\r\n" +
                                                                              "<meta name=Originator content=\"Microsoft Excel 10\">\r\n</head>\r\n");
            }

            using (StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.Unicode))
            {
                writer.Write(text);
                writer.Flush();
            }
        }

        private void ExportPdf(string filename)
        {
            // FileMode.Create overwrites an existing file. The page is A4, ForceLandscapePDFExport
            // sets the orientation, and the margins are the ones given here.
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite))
            {
                HtmlToPdfConverter htmlToPdf = new HtmlToPdfConverter();

                PdfConverterSettings settings = new PdfConverterSettings
                {
                    Landscape = ForceLandscapePDFExport,
                    PageSize = PageSize.A4,
                    Margin = new Padding(50, 30, 30, 30)
                };

                htmlToPdf.Convert(DocumentText, settings, fs);
            }
        }

        /// <summary>
        /// Inlines local style sheets for printing. Each "&lt;link " tag whose double-quoted href
        /// names an existing file is replaced by a style block holding that file's text. Other link
        /// tags stay in place. The scan stops at the first link tag that has no closing '&gt;', no
        /// href, or no double-quoted value, so later tags are left as they are.
        /// </summary>
        private string IntegrateExternalStyleSheet(string htmlCode)
        {
            String integratedHtml = htmlCode;
            const string START_STRING = "<link ";
            const string END_STRING = @">";
            const string SEARCH_HREF = "href";
            const string FILE_PREFIX = "file://";

            

            int inClipStart = integratedHtml.IndexOf(START_STRING, StringComparison.CurrentCultureIgnoreCase);

            while (inClipStart >= 0)
            {
                
                
                // The tag ends at the first '>' after its start, and the substring below includes
                // that '>'.
                int inClipStop = integratedHtml.IndexOf(END_STRING, inClipStart, StringComparison.CurrentCultureIgnoreCase);

                if (inClipStop <= inClipStart)
                {
                    break;
                }

                String linkTag = integratedHtml.Substring(inClipStart, (inClipStop - inClipStart + 1));

                int inLinkStart = linkTag.IndexOf(SEARCH_HREF, StringComparison.CurrentCultureIgnoreCase);

                if (inLinkStart < 0)
                {
                    break;
                }

                int inTrimmFrom = linkTag.IndexOf("\"", inLinkStart, StringComparison.CurrentCultureIgnoreCase );
                if (inTrimmFrom < 0)
                {
                    break;
                }

                int inTrimmTo = linkTag.IndexOf("\"", inTrimmFrom + 1, StringComparison.CurrentCultureIgnoreCase);
                if (inTrimmTo < 0)
                {
                    break;
                }

                String link = linkTag.Substring(inTrimmFrom + 1, inTrimmTo - inTrimmFrom - 1);
                // Default resume point: the search continues from this tag's closing '>' when the
                // tag is kept.
                int inLastIndex = inClipStop;

                link = link.Trim().ToLower();


                if (link.StartsWith(FILE_PREFIX))
                {
                    link = link.Replace(FILE_PREFIX, "");
                }


                // A relative path is checked against the process's current directory.
                if (File.Exists(link))
                {
                    // read file
                    string styleCode = File.ReadAllText(link);

                    // integrate
                    string integrated = "<style>" + styleCode + "</style>";

                    // integrate link tag
                    integratedHtml = integratedHtml.Substring(0, inClipStart) + integrated + integratedHtml.Substring(inClipStop + 1, integratedHtml.Length - inClipStop - 1);

                    // fix index
                    inLastIndex = inClipStart + integrated.Length;
                }

                // After a replacement, inLastIndex is inClipStart plus the style block's length.
                // For example, a tag at 100 replaced by a 500-character block resumes at 600, so
                // the inserted CSS is not scanned again.
                inClipStart = integratedHtml.IndexOf(START_STRING, inLastIndex,
                    StringComparison.CurrentCultureIgnoreCase);
            }

            return (integratedHtml);
        }

        /// <summary>
        /// Prints DocumentText through a RichEditControl on A4 portrait after inlining local style
        /// sheets. The HR replacement needs this exact text, including the line break and four
        /// spaces, and swaps it for a table row with a 1px top border.
        /// </summary>
        private void ExportPrint()
        {           
            RichEditControl rtf = new RichEditControl();
            rtf.HtmlText = IntegrateExternalStyleSheet(DocumentText.Replace("<HR>\r\n    </HR>", 
                                       "<TABLE WIDTH=\"100%\"><tr><td style=\"height:1px;border-top:1px solid #000000;\"></td></tr></TABLE>"));

            rtf.Document.Sections[0].Page.PaperKind = System.Drawing.Printing.PaperKind.A4;
            rtf.Document.Sections[0].Page.Landscape = false;

            SectionMargins margin = rtf.Document.Sections[0].Margins;

            margin.Top = 200;
            margin.Bottom = 200;
            margin.Left = 200;
            margin.Right = 100;

            rtf.Print();
        }


        /// <summary>
        /// Removes tags that begin with "&lt;a" or "&lt;/a", ignoring case, up to the next '&gt;'.
        /// The text between them is kept: for example, &lt;a href="x"&gt;Go&lt;/a&gt; becomes Go.
        /// </summary>
        private static string RemoveLinkTags(string html)
        {
            const string pattern = @"<(/)*a(.|\n)*?>";
            string replacement = string.Empty;

            html = Regex.Replace(html, pattern, replacement, RegexOptions.IgnoreCase);

            return html;
        }


        #endregion

        #region Private Properties

        private string GetNoDataMessage()
        {
            // A set NoDataMessage is placed into the HTML_Format resource with string.Format.
            // Otherwise the HTML_NoData page is used.
            return !string.IsNullOrEmpty(NoDataMessage) ? string.Format(Strings.HTML_Format, NoDataMessage) : Strings.HTML_NoData;
        }


        #endregion


        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public XmlViewerBaseSource DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                // Assigning the same source again does nothing, so its handler is never attached
                // twice.
                if(ReferenceEquals(value, _DataSource))
                {
                    return;
                }

                // The page is cleared before the switch, so a null source leaves the no-data page.
                // The old source is unwired before the field changes.
                SetDocumentText(GetNoDataMessage());
                UnwireSource();

                _DataSource = value;

                WireSource();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string DefaultPath
        {
            get
            {
                return _DefaultPath;
            }

            set
            {
                // Start folder for the export dialog. A successful Run for anything other than
                // Print replaces it.
                _DefaultPath = value;
            }
        }

        public CommandCollection DefaultCommands
        {
            get; private set;
        }


        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowBorder
        {
            get
            {
                return _Border;
            }
            set
            {
                // The width is saved only when the border goes from shown to hidden. Example:
                // width 3 hidden gives 0, and shown again gives Max(0, 3) = 3.
                if (!value && _Border) _ShownBorderWidth = BorderWidth;
                _Border = value;
                // Turning the border off sets the width to 0; turning it back on restores the width.
                BorderWidth = _Border ? Math.Max(BorderWidth, _ShownBorderWidth) : 0;
            }
        }

        public string NoDataMessage
        {
            get; set;
        }

        /// <summary>
        /// The page last handed to the browser; exports and print read it (Mono's browser keeps none).
        /// </summary>
        internal string DocumentText
        {
            get; private set;
        }
        #endregion


        /// <summary>
        /// Read only when a PDF is written; printing is always portrait.
        /// </summary>
        public bool ForceLandscapePDFExport { get; set; }
        
        #region Public Methods

        /// <summary>
        /// Menu commands pass an empty name. For a file type that becomes just the extension, for
        /// example ".pdf", which has no directory, so the dialog opens.
        /// </summary>
        private void Export(ExportTypes type)
        {
            string fileTmp = string.Empty;
            this.Export(type, ref fileTmp);
        }


        /// <summary>
        /// fileName is updated to the name that was used: the name with the extension added, or the
        /// dialog's LastFile.
        /// </summary>
        public void Export(ExportTypes type, ref string fileName)
        {
            _ExportType = type;
            _ExportFile = fileName;

            // Print skips all file handling and runs at once.
            if (type == ExportTypes.Print)
            {
                ((IExport)this).Run(fileName);
                return;
            }

            // Example: "report" with Pdf becomes "report.pdf".
            if (!fileName.EndsWith(GetFileExtension(type)))
            {
                fileName = fileName + GetFileExtension(type);
            }


            // Writes directly only to a new file in an existing folder. An existing file or a
            // missing folder opens the dialog, which calls back into IExport.Run.
            if (Directory.Exists(Path.GetDirectoryName(fileName)) && !File.Exists(fileName))
            {
                ((IExport)this).Run(fileName);
                return;
            }


            // ShowDialog blocks until the dialog closes. LastFile is then read back as the result.
            _ExportDialog = new ExportDialog(){Export = this};
            _ExportDialog.ShowDialog(FindForm());
            _ExportDialog.Dispose();
            fileName = ((IExport) this).LastFile;
        }

        /// <summary>
        /// Scrolls to and focuses the element with this id. It does nothing before a document
        /// exists or when no element has that id.
        /// </summary>
        public void NavigateAnchor(string anchor)
        {
            if (_Browser.Document == null)
            {
                return;
            }

            HtmlElement element = _Browser.Document.GetElementById(anchor);
            if (element == null)
            {
                return;
            }
            element.ScrollIntoView(true);
            element.Focus();
        }
        #endregion

        #region Events

        public event EventHandler<XmlViewerPageRequestEventArgs> PageRequest;

        #endregion

        #region Protected Methods




        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // With no source assigned, the control shows the no-data page and falls back to an
            // XmlViewerFileSource. The field is set directly, bypassing WireSource, so that
            // source's current Output is not shown until it changes.
            if(_DataSource == null)
            {
                _Browser.DocumentText = DocumentText = GetNoDataMessage();

                _DataSource = new XmlViewerFileSource();
                _DataSource.ContentChanged += OnContentChanged;
            }
        }

        protected override void ValidateBackColor()
        {
            Color color = BackColorDefault;

            // A disabled or read-only control uses BackColorDisabled; otherwise it uses
            // BackColorDefault.
            if(!Enabled || ReadOnly)
            {
                color = BackColorDisabled;
            }

            BackColor = color;
        }

        #endregion

        #region Event Handling

        private void OnBrowserDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Only the first completed document gets the handler. SetDocumentText may already have
            // attached it.
            if (_DocumentCreated)
            {
                return;
            }

            _DocumentCreated = true;

            if(_Browser.Document != null)
            {
                _Browser.Document.ContextMenuShowing += OnDocumentContextMenuShowing;
            }
        }

        private void OnBrowserNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // about:blank, which the browser loads when DocumentText is set, is allowed through.
            // Every other navigation is cancelled and reported.
            if(e.Url.Scheme.ToLower() == "about" && e.Url.PathAndQuery.ToLower() == "blank")
            {
                return;
            }

            e.Cancel = true;

			string newUrl = System.Web.HttpUtility.UrlDecode(e.Url.PathAndQuery);

            XmlViewerPageRequestEventArgs args = new XmlViewerPageRequestEventArgs(e.Url.Host == string.Empty ? newUrl : e.Url.Host, e.Url.Query, e.Url.Scheme);            
            OnPageRequest(args);
        }

        private void OnDocumentContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            // Hides the browser's own menu and shows the control's ContextMenuStrip at the cursor,
            // if one is set.
            e.ReturnValue = false;

            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.Show(MousePosition);
            }
        }

        private void OnCommandExecuted(object sender, EventArgs e)
        {
            // Senders that are not commands, and unknown keys, are ignored.
            var command = sender as CommandBase;

            if(command == null)
            {
                return;
            }

            switch (command.Key)
            {
                case CMD_EXPORTHTML:
                    Export(ExportTypes.Html);
                    break;
                case CMD_EXPORTWORD:
                    Export(ExportTypes.Word);
                    break;
                case CMD_EXPORTEXCEL:
                    Export(ExportTypes.Excel);
                    break;
                case CMD_EXPORTPDF:
                    Export(ExportTypes.Pdf);
                    break;
                case CMD_EXPORTPRINTER:
                    Export(ExportTypes.Print);
                    break;
            }
        }

        private void OnContentChanged(object sender, EventArgs e)
        {
            // Shows the current Output on every change; Populate handles the move to the UI
            // thread.
            if(_DataSource != null)
            {
                Populate(_DataSource.Output);
            }
        }

        /// <summary>
        /// Raised for every cancelled navigation, so handlers decide what to load.
        /// </summary>
        protected virtual void OnPageRequest(XmlViewerPageRequestEventArgs e)
        {
            if(PageRequest != null)
            {
                PageRequest(this, e);
            }
        }

        #endregion

        #region Explicit

        /// <summary>
        /// FileFilter follows _ExportType, so it is only meaningful after Export has set the type.
        /// </summary>
        string IExport.FileFilter { get { return GetFileFilter(_ExportType);  } }
        string IExport.DefaultPath { get { return _DefaultPath; } }
        string IExport.LastFile { get { return _ExportFile; } }
        string IExport.ResultMessage { get { return _ExportResultMessage; } }
        /// <summary>
        /// A single step, matching the one progress call that Run makes with value 1.
        /// </summary>
        int IExport.MaximumValue { get { return 1; } }
        SetExportState IExport.SetStateMethod { get { return _SetExportStateMethod; } set { _SetExportStateMethod = value; } }

        /// <summary>
        /// Remembers the target and, on success, makes its folder the next DefaultPath. Any
        /// exception becomes ResultMessage and a false return, not a throw. Print keeps DefaultPath.
        /// </summary>
        bool IExport.Run(string fileName)
        {
            bool result = true;
            _ExportFile = fileName;

            try
            {
                switch (_ExportType)
                {
                    case ExportTypes.Html:
                        ExportHtml(fileName);
                        break;
                    case ExportTypes.Word:
                        ExportWord(fileName);
                        break;
                    case ExportTypes.Excel:
                        ExportExcel(fileName);
                        break;
                    case ExportTypes.Pdf:
                        ExportPdf(fileName);
                        break;
                    case ExportTypes.Print:
                        ExportPrint();
                        break;
                }
                _ExportResultMessage = Strings.ExportSuccess;
                // Progress is reported only on success, and only when a SetStateMethod is set.
                _SetExportStateMethod?.Invoke(1, _ExportResultMessage);
                if (_ExportType != ExportTypes.Print) _DefaultPath = Path.GetDirectoryName(_ExportFile);
            }
            catch (Exception ex)
            {
                _ExportResultMessage = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// This viewer does not support the grand-total overload.
        /// </summary>
        bool IExport.Run(string fileName, bool includeGrandTotal)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The values are fixed explicitly. Print has no filter or extension.
        /// </summary>
        public enum ExportTypes
        {
            Html = 0,
            Word = 1,
            Pdf = 2,
            Excel = 3,
            Print = 4
        }



        #endregion
    }
}

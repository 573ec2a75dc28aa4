/*
 * Holds the string keys shared by command building, dispatch and menu lookups in
 * DataGridCommandController. Keys must stay distinct, and "Export" and "View" must equal the keys
 * given to the menu buttons when they are built.
 */
namespace Basis.Windows.Forms.Browser {
  public class DataGridCommandKeys {
    /// <summary>
    /// This value is the search command's key and its lookup key in ValidateCommands.
    /// </summary>
    public const string CMD_SEARCH = "Suche";
    public const string CMD_VIEW = "View";
    public const string CMD_CONFIG = "Configuration";
    public const string CMD_SAVECONFIG = "SaveConfiguration";
    public const string CMD_RESETCONFIG = "ResetConfiguration";
    public const string CMD_EXPORT = "Export";
    public const string CMD_EXPORTXLS = "Export_Xls";
    public const string CMD_EXPORTCSV = "Export_Csv";
    public const string CMD_EXPORTHTML = "Export_Html";
    public const string CMD_EXPORTXML = "Export_Xml";
    public const string CMD_EXPORTPDF = "Export_Pdf";
    public const string CMD_EXPORTPRINTER = "Export_Printer";
    public const string CMD_EXPORTPRINTPREVIEW = "Export_PrintPreview";
  }
}

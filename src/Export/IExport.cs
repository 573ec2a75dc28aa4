/*
 * Contract for an export. Run writes to a named file, optionally with a grand total, and returns a
 * bool for success. SetStateMethod receives step values and messages while the export runs.
 */
namespace Basis.Windows.Forms.Export
{
    public interface IExport
    {
        string DefaultPath { get; }

        string FileFilter { get; }

        string LastFile { get; }

        int MaximumValue { get; }

        string ResultMessage { get; }

        SetExportState SetStateMethod { get; set; }

        bool Run(string fileName);
        bool Run(string fileName, bool includeGrandTotal);
    }
}

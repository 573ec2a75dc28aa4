/*
 * Callback through which an export reports a step value and an info message.
 */
namespace Basis.Windows.Forms.Export
{
    public delegate void SetExportState(int stepValue, string infoMsg);
}

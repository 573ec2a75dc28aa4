/*
 * Visual style choices for the data grid: Default, WindowsVista, Plain or RowLinesOnly.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum DataGridViewStyles
    {
        Default,
        WindowsVista,
        Plain,
        RowLinesOnly
    }
}

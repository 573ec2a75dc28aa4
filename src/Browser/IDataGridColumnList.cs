/*
 * Internal read-only, index-based access to a counted list of DataGridColumn items.
 */
namespace Basis.Windows.Forms.Browser
{
    internal interface IDataGridColumnList
    {
        int Count { get; }

        DataGridColumn this[int index] { get; }
    }
}

/*
 * Internal read-only, index-based access to a counted list of DataGridCell items.
 */
namespace Basis.Windows.Forms.Browser
{
    internal interface IDataGridCellList
    {
        int Count { get; }

        DataGridCell this[int index] { get; }
    }
}

/*
 * Internal read-only, index-based access to a counted list of DataGridRow items.
 */
namespace Basis.Windows.Forms.Browser
{
    internal interface IDataGridRowList
    {
        int Count { get; }

        DataGridRow this[int index] { get; }
    }
}

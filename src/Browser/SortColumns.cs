/*
 * Selects which column order applies: display index or sort index.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum SortColumns
    {
        DisplayIndex,
        SortIndex
    }
}

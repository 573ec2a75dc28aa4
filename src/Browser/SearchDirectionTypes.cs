/*
 * Direction for a search: Forward or Backward.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum SearchDirectionTypes
    {
        Forward,
        Backward
    }
}

/*
 * Chooses whether an appearance rule styles a whole row (1) or one cell (2).
 */
namespace Basis.Windows.Forms.Browser
{
    public enum AppearanceObjective
    {
        Row = 1,
        Cell = 2
    }
}

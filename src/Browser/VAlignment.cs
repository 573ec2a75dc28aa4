/*
 * Vertical alignment values: Default is 0, and Top, Middle and Bottom are 1, 2 and 3.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum VAlignment
    {
        Default = 0,
        Bottom = 3,
        Middle = 2,
        Top = 1
    }
}

/*
 * The eight edges and corners where a grab handle can be placed.
 */
namespace Basis.Windows.Forms.DropDown
{
    internal enum GrabHandleLocation
    {
        Bottom,
        BottomLeft,
        BottomRight,
        Left,
        Right,
        Top,
        TopLeft,
        TopRight
    }
}

/*
 * Corner flags with combined shortcuts: Left is 5 (TopLeft 1 | BottomLeft 4), Top is 3, Right is
 * 10, Bottom is 12 and All is 15.
 */
namespace Basis.Windows.Forms.DropDown
{
    using System;

    [Flags]
    internal enum Corners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        Left = 5,
        Right = 10,
        Top = 3,
        Bottom = 12,
        All = 15
    }
}

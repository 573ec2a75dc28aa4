/*
 * Where a drop-down sits relative to an exclusion rectangle: below, left, right or above.
 */
namespace Basis.Windows.Forms.DropDown
{
    internal enum DropDownPosition
    {
        BelowExclusionRect,
        LeftOfExclusionRect,
        RightOfExclusionRect,
        AboveExclusionRect
    }
}

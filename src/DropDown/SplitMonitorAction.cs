/*
 * Ways to place a drop-down across monitors: by the exclusion rectangle, by the cursor, by the
 * larger drop-rectangle portion, or not at all.
 */
namespace Basis.Windows.Forms.DropDown
{
    internal enum SplitMonitorAction
    {
        ShiftToMonitorWithExclusionRect,
        ShiftToMonitorWithCursor,
        UseMonitorWithCursor,
        UseMonitorWithLargerDropRectPortion,
        None
    }
}

/*
 * Date and time display formats, numbered 1 to 4 from Short to Year.
 */
namespace Basis.Windows.Forms
{
    public enum DateTimeFormatTypes
    {
        Short = 1,
        Long = 2,
        MonthYear = 3,
        Year = 4
    }
}

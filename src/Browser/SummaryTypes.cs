/*
 * Summary kinds as distinct bit values; Custom is 0x20 (32), and 16 is unused.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum SummaryTypes
    {
        Sum = 1,
        Average = 2,
        Minimum = 4,
        Maximum = 8,
        Custom = 0x20
    }
}

/*
 * Rule that decides per row whether optional colours, bold and strike-through apply to the whole
 * row or to a cell given by key.
 */
namespace Basis.Windows.Forms.Browser
{
    using System.Drawing;

    public interface IAppearanceRule
    {
        bool MeetsCriteria(DataGridRow row);

        Color? BackColor { get; }

        bool? FontBold { get; }

        Color? ForeColor { get; }

        AppearanceObjective Objective { get; }

        string ObjectiveCellKey { get; }

        bool? StrikeThrough { get; }
    }
}

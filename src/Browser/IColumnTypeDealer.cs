/*
 * Internal per-column-type contract: reports filter support, default alignment and format, and the
 * summary types that apply. It also builds a filter condition on a grid band from input text.
 */
namespace Basis.Windows.Forms.Browser
{
    using Infragistics.Win.UltraWinGrid;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal interface IColumnTypeDealer
    {
        bool AllowFilter { get; }

        ColumnDefinitionObject Column { get; }

        HorizontalAlignment DefaultAlignment { get; }

        string DefaultFormat { get; }

        IEnumerable<SummaryTypes> SupportedSummaries { get; }

        void GenerateFilterCondition(string input, UltraGridBand band);
    }
}

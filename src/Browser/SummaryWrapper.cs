/*
 * Adapts a Summary to Infragistics' ICustomSummaryCalculator. Each callback wraps the grid's
 * settings, row or rows collection in new CustomSummarySettings, DataGridRow or DataGridRowList
 * objects and forwards them to the matching Summary hook. Because the wrappers are created per
 * call, a summary cannot count on getting the same wrapper instance twice. EndCustomSummary passes
 * the summary's result back unchanged.
 */
namespace Basis.Windows.Forms.Browser
{
    using Infragistics.Win.UltraWinGrid;

    internal class SummaryWrapper : ICustomSummaryCalculator
    {
        private readonly Summary _Instance;

        public SummaryWrapper(Summary instance)
        {
            this._Instance = instance;
        }

        public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
        {
            this._Instance.AggregateSummary(new CustomSummarySettings(summarySettings), new DataGridRow(row));
        }

        public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            this._Instance.BeginSummary(new CustomSummarySettings(summarySettings), new DataGridRowList(rows));
        }

        public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            return this._Instance.EndSummary(new CustomSummarySettings(summarySettings), new DataGridRowList(rows));
        }
    }
}

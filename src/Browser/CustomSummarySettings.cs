/*
 * Exposes an Infragistics SummarySettings to custom summaries through this library's own types.
 * Each read of Column wraps the settings' source column in a new DataGridColumn.
 */
namespace Basis.Windows.Forms.Browser
{
    using Infragistics.Win.UltraWinGrid;

    public class CustomSummarySettings
    {
        private readonly SummarySettings _Instance;

        internal CustomSummarySettings(SummarySettings instance)
        {
            this._Instance = instance;
        }

        public DataGridColumn Column
        {
            get
            {
                return new DataGridColumn(this._Instance.SourceColumn);
            }
        }
    }
}

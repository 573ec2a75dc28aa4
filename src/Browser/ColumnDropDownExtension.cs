namespace Basis.Windows.Forms.Browser
{
    using Infragistics.Win.UltraWinGrid;

    /// <summary>
    /// A drop-down editor on a column; <see cref="ColumnDefinitionObject.SetStyle"/> hands it the grid column.
    /// </summary>
    public class ColumnDropDownExtension : ColumnExtension
    {
        public UltraGridColumn Column { get; set; }
    }
}

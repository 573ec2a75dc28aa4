namespace Basis.Windows.Forms.Browser
{
    using Infragistics.Win.UltraWinGrid;
    using System.Windows.Forms;

    /// <summary>
    /// Implements the behaviour of columns representing <see cref="SortTypes"/>
    /// </summary>
    internal class ColumnTypeDealerCurrency : ColumnTypeDealerDouble
    {
        #region Constructor

        /// <summary>
        /// Initializes with the column definistion
        /// </summary>
        /// <param name="column">The column definition</param>
        public ColumnTypeDealerCurrency(ColumnDefinitionObject column) : base(column) { }

        #endregion
        #region Properties
        #region IColumnTypeDealer Members
        /// <summary>
        /// Returns the default format for the data
        /// </summary>
        public override string DefaultFormat { get { return "C"; } }

        #endregion
        #endregion
    }
}

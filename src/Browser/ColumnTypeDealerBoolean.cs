namespace Basis.Windows.Forms.Browser
{
    using System;
    using Infragistics.Win.UltraWinGrid;
    using System.Windows.Forms;

    /// <summary>
    /// Implements the behaviour of columns representing <see cref="SortTypes.Boolean"/>
    /// </summary>
    internal class ColumnTypeDealerBoolean : ColumnTypeDealer
    {
        #region Constructor

        /// <summary>
        /// Initializes with the column definistion
        /// </summary>
        /// <param name="column">The column definition</param>
        public ColumnTypeDealerBoolean(ColumnDefinitionObject column) : base(column) { }

        #endregion

        #region Properties
        #region IColumnTypeDealer Members

        /// <summary>
        /// Returns the default aligment for the data
        /// </summary>
        public override HorizontalAlignment DefaultAlignment { get { return HorizontalAlignment.Center; } }

        /// <summary>
        /// Returns wether the columns are filterable
        /// </summary>
        public override bool AllowFilter { get { return true; } }
        #endregion
        #endregion

        #region Methods
        #region Initializiation

        /// <summary>
        /// Set of chars representing positive values
        /// </summary>
        private const string POSITIVEVALUES = "jytwrx1JYTWRX";

        /// <summary>
        /// Set of chars representing negative values
        /// </summary>
        private const string NEGATIVEVALUES = "nf0NF";

        /// <summary>
        /// Parses the multiple delimited condition entries and converts them into conditions
        /// and aplies them to the filter row
        /// </summary>
        /// <param name="needles">The ;-seperated condition elements</param>
        /// <param name="band">The band to apply the conditions to</param>
        protected override void ParseFilterConditions(string[] needles, UltraGridBand band)
        {
            // The column is looked up by the definition's Key, so the band must contain a column
            // with that key.
            UltraGridColumn column = band.Columns[this.Column.Key];
            // New conditions are added to the existing collection, which is not cleared here. Any
            // conditions already present stay in effect.
            FilterConditionsCollection conditions = band.ColumnFilters[column].FilterConditions;

            foreach (string needle in needles)
            {
                if (!string.IsNullOrEmpty(needle))
                {
                    string value = needle;
                    // Exact matches for "-" and "+" are tested first. They filter for empty and
                    // non-empty values before any letter test runs.
                    switch (value)
                    {
                        case "-":
                            conditions.Add(new FilterCondition(column, FilterComparisionOperator.Equals, string.Empty));
                            continue;
                        case "+":
                            conditions.Add(new FilterCondition(column, FilterComparisionOperator.NotEquals, string.Empty));
                            continue;
                        default:
                            break;
                    }
                    // The first character decides, so "ja", "yes" and "true" count as positive.
                    if (POSITIVEVALUES.IndexOf(value[0]) >= 0)
                    {
                        conditions.Add(new FilterCondition(column, FilterComparisionOperator.Equals, true));
                        continue;
                    }
                    // An entry that matches neither set is ignored without an error, so the filter
                    // may end up with fewer conditions than entries.
                    if (NEGATIVEVALUES.IndexOf(value[0]) >= 0)
                    {
                        conditions.Add(new FilterCondition(column, FilterComparisionOperator.Equals, false));
                        continue;
                    }
                }
            }
            // Entries are combined with OR, so "j;n" shows both true and false rows.
            band.ColumnFilters[column].LogicalOperator = FilterLogicalOperator.Or;
        }

#endregion
#endregion
    }
}

namespace Basis.Windows.Forms.Browser
{
    using System;
    using Infragistics.Win.UltraWinGrid;
    using System.Windows.Forms;

    /// <summary>
    /// Implements the behaviour of columns representing <see cref="SortTypes.Date"/>
    /// </summary>
    internal class ColumnTypeDealerDate : ColumnTypeDealer
    {
        #region Constructor

        /// <summary>
        /// Initializes with the column definistion
        /// </summary>
        /// <param name="column">The column definition</param>
        public ColumnTypeDealerDate(ColumnDefinitionObject column) : base(column) { }

#endregion

        #region Properties
        #region IColumnTypeDealer Members

        /// <summary>
        /// Returns the default aligment for the data
        /// </summary>
        public override HorizontalAlignment DefaultAlignment { get { return HorizontalAlignment.Right; } }

        /// <summary>
        /// Returns wether the columns are filterable
        /// </summary>
        public override bool AllowFilter { get { return true; } }

        /// <summary>
        /// Returns the default format for the data
        /// </summary>
        public override string DefaultFormat { get { return "dd.MM.yyyy"; } }

        #endregion
        #endregion

        #region Methods
        #region Initializiation

        /// <summary>
        /// Parses the multiple delimited condition entries and converts them into conditions
        /// and aplies them to the filter row
        /// </summary>
        /// <param name="needles">The ;-seperated condition elements</param>
        /// <param name="band">The band to apply the conditions to</param>
        protected override void ParseFilterConditions(string[] needles, UltraGridBand band)
        {
            // The column must exist in the band under the definition's Key. Conditions are
            // appended to any that already exist.
            UltraGridColumn column = band.Columns[this.Column.Key];
            FilterConditionsCollection conditions = band.ColumnFilters[column].FilterConditions;

            foreach (string needle in needles)
            {
                if (!string.IsNullOrEmpty(needle))
                {
                    conditions.Add(ParseCondition(needle, column));
                }
            }
            // All entries are combined with OR. A range entry adds one condition list, which holds
            // its own two bounds.
            band.ColumnFilters[column].LogicalOperator = FilterLogicalOperator.Or;
        }

        /// <summary>
        /// Parses the input into a condition
        /// </summary>
        private static FilterCondition ParseCondition(string needle, UltraGridColumn column)
        {
            // Negation is stripped before any other prefix, so "<>>=x" is read as a negated ">=x"
            // and the operator is turned into "<".
            bool negate = needle.StartsWith(("<>"));
            // Only the one "<>" pair is removed, so "<>>=x" keeps its ">=" prefix.
            if (negate) needle = needle.Substring(("<>").Length);
            // Leading '=' signs are dropped, so "=x" is treated as a plain equality.
            needle = needle.TrimStart(("=").ToCharArray());
            // A negated "-" becomes NotEquals empty, but a negated "+" keeps NotEquals, because
            // ValidateOperator has no case for NotEquals.
            if (needle == "-") return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.Equals), string.Empty);
            if (needle == "+") return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.NotEquals), string.Empty);
            // ">=" is tested before ">", and "<=" before "<". Otherwise the shorter prefix would
            // match first and leave "=" in the value.
            if (needle.StartsWith((">="))) return new FilterConditionDate(column, ValidateOperator(negate, FilterComparisionOperator.GreaterThanOrEqualTo), needle.TrimStart((">=").ToCharArray()));
            if (needle.StartsWith((">"))) return new FilterConditionDate(column, ValidateOperator(negate, FilterComparisionOperator.GreaterThan), needle.TrimStart((">").ToCharArray()));
            if (needle.StartsWith(("<="))) return new FilterConditionDate(column, ValidateOperator(negate, FilterComparisionOperator.LessThanOrEqualTo), needle.TrimStart(("<=").ToCharArray()));
            if (needle.StartsWith(("<"))) return new FilterConditionDate(column, ValidateOperator(negate, FilterComparisionOperator.LessThan), needle.TrimStart(("<").ToCharArray()));
            // Ranges are written as "a-b". For "01.01.2020-31.12.2020" this produces
            // ">=01.01.2020" and "<=31.12.2020". The negate flag is not passed into either bound.
            if (needle.Contains("-"))
            {
                // RemoveEmptyEntries means "a-" or "-b" yields one end. Such entries, and any with
                // more than one '-', fall through to an equality test on the whole text.
                string[] ends = needle.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                if (ends.Length == 2) return new FilterConditionList(new FilterCondition[] {
                    ParseCondition(">="+ends[0],column),
                    ParseCondition("<="+ends[1],column)
                    });
            }
            return new FilterConditionDate(column, ValidateOperator(negate, FilterComparisionOperator.Equals), needle);
        }
#endregion
#endregion
    }
}

namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Win.UltraWinGrid;
    using System.Windows.Forms;

    /// <summary>
    /// Implements the behaviour of columns representing <see cref="SortTypes"/>
    /// </summary>
    internal abstract class ColumnTypeDealer : IColumnTypeDealer
    {
        #region Constructor

        /// <summary>
        /// Initializes with the column definistion
        /// </summary>
        /// <param name="column">The column definition</param>
        protected ColumnTypeDealer(ColumnDefinitionObject column)
        {
            _Column = column;
        }

        #endregion

        #region Fields

        private readonly ColumnDefinitionObject _Column;

        #endregion

        #region Properties
        #region IColumnTypeDealer Members

        /// <summary>
        /// Returns wether the columns are filterable
        /// </summary>
        public virtual bool AllowFilter { get { return false; } }

        /// <summary>
        /// Returns the column definition
        /// </summary>
        public ColumnDefinitionObject Column { get { return _Column; } }

        /// <summary>
        /// Returns the default aligment for the data
        /// </summary>
        public virtual HorizontalAlignment DefaultAlignment { get { return HorizontalAlignment.Left; } }

        /// <summary>
        /// Returns the default format for the data
        /// </summary>
        public virtual string DefaultFormat { get { return null; } }

        /// <summary>
        /// Returns a list of summations used by the column
        /// </summary>
        public virtual IEnumerable<SummaryTypes> SupportedSummaries { get { return new SummaryTypes[0]; } }

        #endregion
        #endregion

        #region Methods
        #region Initializiation

        /// <summary>
        /// Generates a filter conditions for the input
        /// </summary>
        /// <param name="input">The string entered in the filter row</param>
        /// <param name="band">The data source band/layout</param>
        /// <remarks>applies the conditions to the interface</remarks>
        public void GenerateFilterCondition(string input, UltraGridBand band)
        {
            // Empty entries from doubled or trailing delimiters survive the split; each
            // ParseFilterConditions override skips them with a null-or-empty check.
            string[] needles = DataTypeSegments(DataTypeFilterValidate(input), ";");
            ParseFilterConditions(needles, band);
        }

        /// <summary>
        /// Parses the multiple delimited condition entries and converts them into conditions
        /// and aplies them to the filter row
        /// </summary>
        /// <param name="needles">The ;-seperated condition elements</param>
        /// <param name="band">The band to apply the conditions to</param>
        protected abstract void ParseFilterConditions(string[] needles, UltraGridBand band);
        #endregion

        #region Tools

        /// <summary>
        /// Returns the input cleaned up, ready to use
        /// </summary>
        /// <param name="inputText">User entered string</param>
        internal static string DataTypeFilterValidate(string inputText)
        {
            // Each Replace is a single left-to-right pass, so ";;;" becomes ";;" and ";;;;"
            // becomes ";;". Runs of three or more are only shortened, not collapsed to one
            // character.
            inputText = inputText.Replace(";;", ";");
            // Collapsing "--" to "-" also turns an input of "--" into the bare "-" that the
            // handlers read as an empty-value check.
            inputText = inputText.Replace("--", "-");
            inputText = inputText.Replace("++", "+");
            return inputText;
        }

        /// <summary>
        /// Inverts an operator if the condition has been negated (<c>&lt;&gt;</c>)
        /// </summary>
        /// <param name="reverse">Wether the condition should be reversed</param>
        /// <param name="filterOperator">The original operator</param>
        internal static FilterComparisionOperator ValidateOperator(bool reverse, FilterComparisionOperator filterOperator)
        {
            // When reverse is false the operator is returned unchanged.
            if (reverse)
            {
                switch (filterOperator)
                {
                    case FilterComparisionOperator.Contains: return FilterComparisionOperator.DoesNotContain;
                    case FilterComparisionOperator.EndsWith: return FilterComparisionOperator.DoesNotEndWith;
                    case FilterComparisionOperator.Equals: return FilterComparisionOperator.NotEquals;
                    // Greater and less operators are negated, so a negated "> x" becomes "<= x"
                    // and keeps values equal to x.
                    case FilterComparisionOperator.GreaterThan: return FilterComparisionOperator.LessThanOrEqualTo;
                    case FilterComparisionOperator.GreaterThanOrEqualTo: return FilterComparisionOperator.LessThan;
                    case FilterComparisionOperator.LessThan: return FilterComparisionOperator.GreaterThanOrEqualTo;
                    case FilterComparisionOperator.LessThanOrEqualTo: return FilterComparisionOperator.GreaterThan;
                    case FilterComparisionOperator.Like: return FilterComparisionOperator.NotLike;
                    case FilterComparisionOperator.Match: return FilterComparisionOperator.DoesNotMatch;
                    case FilterComparisionOperator.StartsWith: return FilterComparisionOperator.DoesNotStartWith;
                }
            }
            // Operators without a case in the switch, such as NotEquals, are returned unchanged
            // even when reverse is true.
            return filterOperator;
        }

        internal static string[] DataTypeSegments(string filterText, string delimiter)
        {

            // String.Split always returns at least one element, so the Length == 0 branch below
            // cannot run. An empty input yields one empty entry.
            string[] segments = filterText.Split(new string[] { delimiter }, StringSplitOptions.None);
            if (segments.Length == 0)
            {
                segments.SetValue(filterText, 0);
            }
            else
            {
                for (int position = 0; position < segments.Length; position++)
                {
                    // Only spaces are removed from each entry's ends. Tabs and other whitespace
                    // are kept.
                    segments[position] = segments[position].TrimStart(System.Convert.ToChar(" "));
                    segments[position] = segments[position].TrimEnd(System.Convert.ToChar(" "));
                }
            }
            return segments;
        }
        #endregion
        #endregion
    }
}

/*
 * Turns the text a user types into integer column filters for an UltraGrid band.
 * ParseFilterConditions walks the needles, skips empty ones and adds one condition per needle
 * through ParseCondition, joining them with Or. ParseCondition treats a leading "<>" as negation.
 * It then picks an operator from star wildcards, a lone "-" or "+", comparison prefixes, "=" or a
 * dash range. For exact numbers and ranges it recurses to build two-part lists. The class also
 * aligns values right, allows filtering and returns sum, average, minimum and maximum as its
 * summaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser
{
   internal class ColumnTypeDealerInteger : ColumnTypeDealer
   {
      public ColumnTypeDealerInteger(ColumnDefinitionObject column)
         : base(column) { }

      /// <summary>
      /// Checks run in order, so two-character prefixes come before their one-character forms
      /// ("&gt;=" before "&gt;") and "*x*" before the single-star cases. "&lt;&gt;" sets
      /// negate, which goes to ValidateOperator with every operator.
      /// </summary>
      private static FilterCondition ParseCondition(string needle, UltraGridColumn column)
      {
         var negate =
            needle.StartsWith("<>");
         if (negate)
            needle = needle.Substring("<>".Length);
         if (needle.StartsWith("*") && needle.EndsWith("*"))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.Contains), needle.Trim("*".ToCharArray()));
         if (needle.StartsWith("*"))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.EndsWith), needle.TrimStart("*".ToCharArray()));
         if (needle.EndsWith("*"))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.StartsWith), needle.TrimEnd("*".ToCharArray()));
         // A lone "-" compares with an empty string and a lone "+" requires a non-empty value;
         // these tests must come before the dash-range test below.
         if (needle == "-")
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.Equals), string.Empty);
         if (needle == "+")
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.NotEquals), string.Empty);
         // TrimStart strips any run of the listed characters, not the exact prefix, so ">==7" also
         // leaves "7".
         if (needle.StartsWith(">="))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.GreaterThanOrEqualTo), needle.TrimStart(">=".ToCharArray()));
         if (needle.StartsWith(">"))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.GreaterThan), needle.TrimStart(">".ToCharArray()));
         if (needle.StartsWith("<="))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.LessThanOrEqualTo), needle.TrimStart("<=".ToCharArray()));
         if (needle.StartsWith("<"))
            return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.LessThan), needle.TrimStart("<".ToCharArray()));
         if (needle.StartsWith("="))
         {
            int value;
            // An exact number like "=5" becomes the half-open range ">=5" plus "<6", built by
            // recursion; negated or non-numeric text such as "=abc" stays a plain Equals on the
            // text after the leading equals signs.
            if (negate || !int.TryParse(needle.TrimStart('='), out value))
               return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.Equals), needle.TrimStart("=".ToCharArray()));
            return new FilterConditionList(new[] { ParseCondition(">=" + value.ToString(), column), ParseCondition("<" + (value + 1).ToString(), column) });
         }
         // A range "3-7" splits into atoms "3" and "7" and becomes ">=3" plus "<=7". Empty pieces
         // are dropped, so "-5" and "5-" each give one atom and fall through to an Equals on the
         // whole text, which keeps a negative number like "-5" usable.
         if (needle.Contains("-"))
         {
            var atoms = needle.Split(new[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (atoms.Length == 2)
               return new FilterConditionList(new[] { ParseCondition(">=" + atoms[0], column), ParseCondition("<=" + atoms[1], column) });
         }
         // Anything left, such as "42", is an exact Equals on the raw text.
         return new FilterCondition(column, ValidateOperator(negate, FilterComparisionOperator.Equals), needle);
      }

      public override bool AllowFilter
      {
         get { return true; }
      }

      public override HorizontalAlignment DefaultAlignment
      {
         get { return HorizontalAlignment.Right; }
      }

      public override IEnumerable<SummaryTypes> SupportedSummaries
      {
         get
         {
            // Each access returns a new read-only list, so callers cannot change the set.
            return new List<SummaryTypes>
            { SummaryTypes.Sum, SummaryTypes.Average, SummaryTypes.Minimum, SummaryTypes.Maximum}
            .AsReadOnly();
         }
      }

      protected override void ParseFilterConditions(string[] needles, UltraGridBand band)
      {
         // The grid column is looked up by the definition's key; its filter keeps any conditions
         // already present and gains the ones added here.
         var columnInfo = band.Columns[Column.Key];
         var conditions = band.ColumnFilters[columnInfo].FilterConditions;
         foreach (var needle in needles)
         {
            // Null or empty needles add no condition.
            if (string.IsNullOrEmpty(needle))
               continue;

            conditions.Add(ParseCondition(needle, columnInfo));
         }
         // With Or, a row passes when any one needle matches, so the needles 5 and 9 show rows
         // holding either value.
         band.ColumnFilters[columnInfo].LogicalOperator = FilterLogicalOperator.Or;
      }
   }
}

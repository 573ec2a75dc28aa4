/*
 * Turns the text a user types into string column filters for an UltraGrid band, with left
 * alignment and filtering allowed. Each non-empty needle becomes one condition added to the
 * column's filter, and the conditions are joined with Or.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser
{
   internal class ColumnTypeDealerString : ColumnTypeDealer
   {
      public ColumnTypeDealerString(ColumnDefinitionObject column)
         : base(column) { }

      public override HorizontalAlignment DefaultAlignment
      {
         get { return HorizontalAlignment.Left; }
      }
      public override bool AllowFilter
      {
         get { return true; }
      }
      protected override void ParseFilterConditions(string[] needles, UltraGridBand band)
      {
         var columnInfo = band.Columns[Column.Key];
         var conditions = band.ColumnFilters[columnInfo].FilterConditions;
         foreach (var needle in needles)
         {
            if (string.IsNullOrEmpty(needle))
               continue;

            var condition = needle;
            var negate =
               condition.StartsWith("<>");
            // TrimStart drops every leading '<' and '>', so "<>>abc" negates a search for "abc".
            if (negate)
               condition = condition.TrimStart("<>".ToCharArray());
            // The "=" test comes before the trailing-star test, so "=ab*" is an exact match on
            // "ab*" while "ab*" is a prefix search. "-" matches empty values and "+" matches any
            // non-empty value. Plain text such as "ab" falls back to Contains, unlike integer
            // columns, which fall back to Equals.
            if (condition.StartsWith("*") && condition.EndsWith("*"))
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.Contains), condition.Trim("*".ToCharArray())));
            else if (condition.StartsWith("*"))
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.EndsWith), condition.TrimStart("*".ToCharArray())));
            else if (condition.StartsWith("="))
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.Equals), condition.TrimStart("=".ToCharArray())));
            else if (condition.EndsWith("*"))
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.StartsWith), condition.TrimEnd("*".ToCharArray())));
            else if (condition == "-")
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.Equals), string.Empty));
            else if (condition == "+")
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.NotEquals), string.Empty));
            else
               conditions.Add(new FilterCondition(columnInfo, ValidateOperator(negate, FilterComparisionOperator.Contains), condition));
         }
         // A row passes when any needle matches, so "ab*" and "*yz" together show rows that start
         // with ab or end with yz.
         band.ColumnFilters[columnInfo].LogicalOperator = FilterLogicalOperator.Or;
      }
   }
}

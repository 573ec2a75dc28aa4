/*
 * Unknown column types reuse string behaviour: left alignment, filtering and string needle
 * parsing.
 */
namespace Basis.Windows.Forms.Browser
{
   internal class ColumnTypeDealerUnknown : ColumnTypeDealerString
   {
      public ColumnTypeDealerUnknown(ColumnDefinitionObject column)
         : base(column) { }
   }
}

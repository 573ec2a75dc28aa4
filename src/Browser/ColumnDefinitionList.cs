namespace Basis.Windows.Forms.Browser
{
    using System.Linq;
    using Basis.Windows.Forms.Utilities;

    /// <summary>
    /// The column definitions of a band, keyed by column key.
    /// </summary>
    public class ColumnDefinitionList : NamedList<ColumnDefinitionObject>
    {
        protected override string GetByNameKey(ColumnDefinitionObject item) => item.Key;

        /// <summary>
        /// Sorts the list in place, ascending by the given index; equal indexes keep their order.
        /// </summary>
        public void Sort(SortColumns sortBy)
        {
            var sorted = this.OrderBy(c => sortBy == SortColumns.SortIndex ? c.SortIndex : c.DisplayIndex).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                Items[i] = sorted[i];
            }
        }

        internal ColumnDefinitionList Copy()
        {
            var result = new ColumnDefinitionList();
            foreach (var column in this)
            {
                result.Add(column.Copy());
            }
            return result;
        }
    }
}

namespace Basis.Windows.Forms.Browser
{
    using System;

    /// <summary>
    /// Gives the display position of an item property shown in a <see cref="DataGridView"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnVisiblePositionAttribute : Attribute
    {
        public ColumnVisiblePositionAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}

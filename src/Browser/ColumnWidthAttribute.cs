namespace Basis.Windows.Forms.Browser
{
    using System;

    /// <summary>
    /// Gives the column width of an item property shown in a <see cref="DataGridView"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnWidthAttribute : Attribute
    {
        public ColumnWidthAttribute(int width)
        {
            Width = width;
        }

        public int Width { get; private set; }
    }
}

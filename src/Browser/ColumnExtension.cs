namespace Basis.Windows.Forms.Browser
{
    /// <summary>
    /// Base of the editor extensions a host puts on a column definition (<see cref="ColumnDefinitionObject.Extension"/>).
    /// </summary>
    public abstract class ColumnExtension
    {
    }
}

namespace Basis.Windows.Forms.TabStrip
{
    /// <summary>
    /// The button strip of a TabStrip.
    /// </summary>
    internal class BaseTabStrip : GroupBox.PageStrip
    {
        public BaseTabStrip(TabStrip owner)
        {
        }
    }
}

/*
 * Delegate for tab strip events receiving TabStripEventArgs.
 */
namespace Basis.Windows.Forms.TabStrip
{
    public delegate void TabStripEventHandler(object sender, TabStripEventArgs e);
}

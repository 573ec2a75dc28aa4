/*
 * Delegate for cancelable tab strip events receiving TabStripCancelEventArgs.
 */
namespace Basis.Windows.Forms.TabStrip
{
    public delegate void TabStripCancelEventHandler(object sender, TabStripCancelEventArgs e);
}

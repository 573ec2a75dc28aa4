/*
 * Delegate for handlers notified after a tree node's tri-state check changes.
 */
namespace Basis.Windows.Forms
{
    public delegate void AfterTriStateCheckEventHandler(object sender, TreeViewTriStateEventArgs args);
}

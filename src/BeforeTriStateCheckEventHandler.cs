/*
 * Delegate for handlers called before a tri-state check change, with cancelable event data.
 */
namespace Basis.Windows.Forms
{
    public delegate void BeforeTriStateCheckEventHandler(object sender, TreeViewCancelTriStateEventArgs args);
}

/*
 * Delegate for cancelable group panel events receiving GroupBoxCancelEventArgs.
 */
namespace Basis.Windows.Forms.GroupBox
{
    public delegate void GroupPanelCancelEventHandler(object sender, GroupBoxCancelEventArgs e);
}

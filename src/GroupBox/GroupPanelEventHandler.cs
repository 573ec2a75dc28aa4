/*
 * Delegate for group panel events receiving GroupBoxEventArgs.
 */
namespace Basis.Windows.Forms.GroupBox
{
    public delegate void GroupPanelEventHandler(object sender, GroupBoxEventArgs e);
}

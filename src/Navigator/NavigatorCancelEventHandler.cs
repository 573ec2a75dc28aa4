/*
 * Delegate for cancelable navigator events receiving NavigatorCancelEventArgs.
 */
namespace Basis.Windows.Forms.Navigator
{
    public delegate void NavigatorCancelEventHandler(object sender, NavigatorCancelEventArgs e);
}

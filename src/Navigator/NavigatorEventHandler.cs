/*
 * Delegate for navigator events receiving NavigatorEventArgs.
 */
namespace Basis.Windows.Forms.Navigator
{
    public delegate void NavigatorEventHandler(object sender, NavigatorEventArgs e);
}

/*
 * Internal kinds of activation change: Activate, ActivateApp and MDIActivate.
 */
namespace Basis.Windows.Forms.DropDown
{
    internal enum ActivationChangeType
    {
        Activate,
        ActivateApp,
        MDIActivate
    }
}

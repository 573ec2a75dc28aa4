/*
 * Internal delegate for activation change handlers receiving ActivationChangedEventArgs.
 */
namespace Basis.Windows.Forms.DropDown
{
    internal delegate void ActivationChangedEventHandler(object sender, ActivationChangedEventArgs e);
}

/*
 * Delegate for control activation events receiving ControlActivationEventArgs.
 */
namespace Basis.Windows.Forms.Validation
{
    public delegate void ControlActivationEventHandler(object sender, ControlActivationEventArgs args);
}

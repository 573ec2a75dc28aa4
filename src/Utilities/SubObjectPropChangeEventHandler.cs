/*
 * Delegate notified with a PropChangeInfo describing a property change.
 */
namespace Basis.Windows.Forms.Utilities
{
    public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);
}

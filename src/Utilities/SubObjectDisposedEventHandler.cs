/*
 * Delegate notified with the SubObjectBase that was disposed.
 */
namespace Basis.Windows.Forms.Utilities
{
    public delegate void SubObjectDisposedEventHandler(SubObjectBase notifier);
}

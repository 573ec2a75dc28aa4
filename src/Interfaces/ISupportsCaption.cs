/*
 * Internal contract for objects with a readable and writable Caption.
 */
namespace Basis.Windows.Forms.Interfaces
{
    internal interface ISupportsCaption
    {
        string Caption { get; set; }
    }
}

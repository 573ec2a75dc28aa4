/*
 * Internal contract for forms that expose the Control that owns them.
 */
namespace Basis.Windows.Forms.DropDown
{
    using System.Windows.Forms;

    internal interface IOwnedForm
    {
        Control Owner { get; }
    }
}

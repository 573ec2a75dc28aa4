/*
 * Ownership of a saved view: Employee (1) when it has an owner, Public (2) otherwise, as
 * ViewObject.ViewType computes it.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum ViewTypes
    {
        Employee = 1,
        Public = 2
    }
}

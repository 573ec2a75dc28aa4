/*
 * Two extension kinds for the browser namespace: DropDown and Button.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum ExtensionTypes
    {
        DropDown,
        Button
    }
}

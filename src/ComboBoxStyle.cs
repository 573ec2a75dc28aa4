/*
 * Combo box style choices in this namespace: DropDown or DropDownList.
 */
namespace Basis.Windows.Forms
{
    public enum ComboBoxStyle
    {
        DropDown,
        DropDownList
    }
}

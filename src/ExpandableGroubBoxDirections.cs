/*
 * Horizontal or Vertical direction choice for the expandable group box.
 */
namespace Basis.Windows.Forms
{
    public enum ExpandableGroubBoxDirections
    {
        Horizontal,
        Vertical
    }
}

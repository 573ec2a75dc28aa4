/*
 * Delegate for events that carry ButtonListItemEventArgs for a button list item.
 */
namespace Basis.Windows.Forms
{
    public delegate void ButtonListItemEventHandler(object sender, ButtonListItemEventArgs e);
}

/*
 * Internal delegate for validation rules collection events.
 */
namespace Basis.Windows.Forms.Validation
{
    internal delegate void ValidationRulesCollectionEventHandler(object sender, ValidationRulesCollectionEventArgs e);
}

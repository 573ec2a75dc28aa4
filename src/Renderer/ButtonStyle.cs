/*
 * Internal button behaviours: PushButton or ToggleButton.
 */
namespace Basis.Windows.Forms.Renderer
{
    internal enum ButtonStyle
    {
        PushButton,
        ToggleButton
    }
}

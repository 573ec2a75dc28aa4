/*
 * Internal layout direction: Vertical or Horizontal.
 */
namespace Basis.Windows.Forms.Renderer
{
    internal enum LayoutDirection
    {
        Vertical,
        Horizontal
    }
}

/*
 * Internal drop-down glyph variants: Normal or NormalWithUnvisible.
 */
namespace Basis.Windows.Forms.Renderer
{
    internal enum DropDownGlyps
    {
        Normal,
        NormalWithUnvisible
    }
}

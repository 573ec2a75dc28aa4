/*
 * Direction an expand button glyph points: up, down, left or right.
 */
namespace Basis.Windows.Forms.Renderer
{
    internal enum ExpandButtonGlyphTypes
    {
        Up,
        Down,
        Left,
        Right
    }
}

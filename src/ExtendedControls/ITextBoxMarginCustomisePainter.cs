/*
 * Internal painter contract: reports a margin width and draws into a rectangle, honouring
 * right-to-left layout.
 */
namespace Basis.Windows.Forms.ExtendedControls
{
    using System.Drawing;

    internal interface ITextBoxMarginCustomisePainter
    {
        void Draw(Graphics gfx, Rectangle rcDraw, bool rightToLeft);
        int GetMarginWidth();
    }
}

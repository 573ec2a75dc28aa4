/*
 * Internal contract for controls that hold a Decorator and can be invalidated to repaint.
 */
namespace Basis.Windows.Forms.Renderer
{
    internal interface IDecorated
    {
        Decorator Decorator { get; set; }

        void Invalidate();
    }
}

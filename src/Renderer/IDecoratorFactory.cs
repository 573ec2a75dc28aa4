/*
 * Internal factory contract that returns the Decorator for a given control.
 */
namespace Basis.Windows.Forms.Renderer
{
    using System.Windows.Forms;

    internal interface IDecoratorFactory
    {
        Decorator GetDecorator(Control instance);
    }
}

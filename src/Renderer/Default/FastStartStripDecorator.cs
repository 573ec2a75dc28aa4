/*
 * Gives a FastStartStrip its standard look by casting the given control and attaching a layout
 * engine and a renderer, both built around that same strip.
 */
namespace Basis.Windows.Forms.Renderer.Default
{
    using System.Windows.Forms;

    /// <summary>
    /// Classe de gestion de l'apparance standard du contrôle FastStart Strip
    /// </summary>
    internal class FastStartStripDecorator : Decorator
    {
        #region Private Variables

        private FastStartStrip _Control;

        #endregion

        #region Constructeur de la classe

        public FastStartStripDecorator(Control control) : base(control)
        {
            // The control must be a FastStartStrip, since any other control casts to null here.
            this._Control = control as FastStartStrip;
            this._Control.Engine = new FastStartStripLayoutEngine(this._Control);
            this._Control.Renderer = new FastStartStripRenderer(this._Control);
        }

        #endregion
    }
}

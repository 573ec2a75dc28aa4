namespace Basis.Windows.Forms.Renderer.Default
{
    using System.Windows.Forms;

    /// <summary>
    /// Classe de gestion de l'apparance standard du contrôle de barre de contrôle
    /// </summary>
    internal class FooterStripDecorator : Decorator
    {
        #region Private Variables

        private DocumentStrip _Control;

        #endregion

        #region Constructeur de la classe

        public FooterStripDecorator(Control control) : base(control)
        {
            this._Control = control as DocumentStrip;
            // The control must be a DocumentStrip; any other type leaves _Control null and this
            // line throws. Layout and drawing are attached in the constructor.
            this._Control.Engine = new FooterStripLayoutEngine(this._Control);
            this._Control.Renderer = new FooterStripRenderer(this._Control);
        }

        #endregion
    }
}

/*
 * Lets the designer edit a TabStripPageCollection through the standard collection editor.
 */
using Basis.Windows.Forms.TabStrip;

namespace Basis.Windows.Forms.Design
{
    /// <summary>
    /// Collection editor for TabStrip.TabPages.
    /// </summary>
    internal class TabStripPageCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public TabStripPageCollectionEditor() : base(typeof(TabStripPageCollection))
        {
        }
    }
}

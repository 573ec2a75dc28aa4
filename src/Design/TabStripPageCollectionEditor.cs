using Basis.Windows.Forms.TabStrip;

namespace Basis.Windows.Forms.Design
{
    /// <summary>
    /// Collection editor for TabStrip.TabPages; the strip lays out once after the edit.
    /// </summary>
    internal class TabStripPageCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public TabStripPageCollectionEditor() : base(typeof(TabStripPageCollection))
        {
        }

        protected override object SetItems(object editValue, object[] value)
        {
            var strip = Context.Instance as TabStrip.TabStrip;
            if (strip != null) strip.SuspendLayout();
            object o = base.SetItems(editValue, value);
            if (strip != null) strip.ResumeLayout();
            return o;
        }
    }
}

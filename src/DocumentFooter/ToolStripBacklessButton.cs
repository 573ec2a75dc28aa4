using System.Windows.Forms;

namespace Basis.Windows.Forms.DocumentFooter
{
    /// <summary>
    /// A tool strip button drawn as its text only, without button background or hover; the zoom
    /// percentage of the DocumentStrip.
    /// </summary>
    internal class ToolStripBacklessButton : ToolStripButton
    {
        public ToolStripBacklessButton(string text) : base(text)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, Text, Font, ContentRectangle, ForeColor);
        }
    }
}

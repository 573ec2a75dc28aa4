/*
 * A command shown as a ToolStripSeparator named by its key. It always reports itself as enabled,
 * and a click on the separator is still forwarded to OnExecute.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Basis.Windows.Forms.Commands
{
    public class CommandSeparator : CommandBase
    {
        private readonly ToolStripSeparator _ToolStripItem;

        public CommandSeparator(string key)
            : base(key)
        {
            _ToolStripItem = new ToolStripSeparator();
            _ToolStripItem.Name = key;
            _ToolStripItem.Click += new EventHandler(ToolStripItem_Click);
        }

        public override ToolStripItem ToolStripItem
        {
            get { return _ToolStripItem; }
        }

        public override bool Enabled
        {
            get { return true; }
            // Assignments are ignored, so Enabled stays true.
            set { }
        }

        private void ToolStripItem_Click(object sender, EventArgs e)
        {
            this.OnExecute(e);
        }
    }
}

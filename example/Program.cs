using System;
using System.Windows.Forms;
using Basis.Windows.Forms.Commands;

namespace Basis.Windows.Forms.Example
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            var form = new System.Windows.Forms.Form { Text = "Basis.Windows.Forms", Width = 900, Height = 600 };
            var status = new StatusStrip();
            var commands = new CommandCollection();
            var file = (CommandButton)commands.Add(new CommandButton("File", "Datei"));
            file.Commands.Add(new CommandButton("Close", "Schließen", Keys.Alt | Keys.F4)).Executed += delegate { form.Close(); };
            commands.Add(new CommandSeparator("Sep"));
            commands.Add(new CommandButton("Hello", "Hallo")).Executed += delegate { status.Items[0].Text = "Hallo ausgeführt"; };

            var toolStrip = new System.Windows.Forms.ToolStrip();
            foreach (CommandBase command in commands)
                toolStrip.Items.Add(command.ToolStripItem);
            status.Items.Add(new ToolStripStatusLabel("Bereit"));
            form.Controls.Add(toolStrip);
            form.Controls.Add(status);
            Application.Run(form);
        }
    }
}

/*
 * Event data that carries one CommandButton. The button is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Basis.Windows.Forms.Commands
{
    public class CommandEventArgs : EventArgs
    {
        private CommandButton _Command;

        public CommandEventArgs(CommandButton command)
        {
            _Command = command;
        }

        public CommandButton Command
        {
            get { return _Command; }
        }
    }
}

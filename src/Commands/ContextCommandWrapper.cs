/*
 * Keeps a ContextMenuStrip in step with a CommandCollection: added commands become menu items
 * inserted at the same index, deletions remove the item at that index, and clearing the commands
 * clears the menu. A click on an item is mapped back to its command by the item's Name, which
 * holds the command key, and reported through CommandExecuted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Commands
{
    internal class ContextCommandWrapper
    {
        private readonly ContextMenuStrip _ContextMenu;
        private readonly CommandCollection _Commands;

        public event EventHandler<CommandEventArgs> CommandExecuted;

        internal ContextCommandWrapper()
        {
            _ContextMenu = new ContextMenuStrip();
            _ContextMenu.ItemClicked += ContextMenu_ItemClicked;

            _Commands = new CommandCollection();
            _Commands.AfterClear += Commands_AfterClear;
            _Commands.ListChanged += Commands_ListChanged;
        }

        public ContextMenuStrip ContextMenu
        {
            get { return _ContextMenu; }
        }


        public CommandCollection Commands
        {
            get { return _Commands; }
        }

        private void ContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The string indexer searches only the top level, and a click on a separator or on an
            // unknown name yields null here, so nothing is raised.
            CommandButton command = _Commands[e.ClickedItem.Name] as CommandButton;
            if (command != null)
            {
                OnCommandExecuted(new CommandEventArgs(command));
            }
        }

        private void Commands_AfterClear(object sender, EventArgs e)
        {
            _ContextMenu.Items.Clear();
        }

        private void Commands_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // OnInsertComplete runs after the command is stored, so the new command already
                // sits at NewIndex.
                CommandBase command = _Commands[e.NewIndex];

                ToolStripItem item = null;

                if (command is CommandButton)
                {
                    item = new ToolStripMenuItem();
                    CommandButton button = command as CommandButton;

                    item.Text = button.Text;
                    // The key becomes the item name so that ContextMenu_ItemClicked can find the
                    // command again.
                    item.Name = button.Key;
                    item.Enabled = button.Enabled;
                    ((ToolStripMenuItem)item).ShortcutKeys = button.ShortcutKeys;
                }
                else if (command is CommandSeparator)
                {
                    item = new ToolStripSeparator();
                    CommandSeparator separator = command as CommandSeparator;

                    item.Name = separator.Key;
                    item.Text = "-";
                }

                if (item != null)
                {
                    _ContextMenu.Items.Insert(e.NewIndex, item);
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // For deletions the removed position is reported in NewIndex, and the menu item at
                // that same index is removed.
                _ContextMenu.Items.RemoveAt(e.NewIndex);
            }
        }

        protected virtual void OnCommandExecuted(CommandEventArgs e)
        {
            if (CommandExecuted != null)
            {
                CommandExecuted(this, e);
            }
        }
    }
}

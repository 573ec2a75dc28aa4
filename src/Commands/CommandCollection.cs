/*
 * A list of commands built on CollectionBase that turns its completion hooks into events: clearing
 * raises AfterClear, while inserting, removing and replacing raise ListChanged with the affected
 * index, so a listener can mirror the list in a UI. Add and Insert return the command passed in,
 * and lookups go by key, either on this level only or recursively through nested button commands.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Basis.Windows.Forms.Commands
{
    public class CommandCollection : CollectionBase
    {
        public event EventHandler AfterClear;
        
        /// <summary>
        /// CollectionBase calls this only after Clear has emptied the list, and clearing raises
        /// AfterClear rather than ListChanged, so a mirroring listener must handle both events.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();

            if (AfterClear != null)
            {
                AfterClear(this, EventArgs.Empty);
            }
        }

        public event ListChangedEventHandler ListChanged;

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            }
        }

        /// <summary>
        /// Fires when an item is replaced through the IList indexer, since this class's own
        /// indexers are read-only.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);

            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        public CommandBase Add(CommandBase command)
        {
            List.Add(command);
            return command;
        }

        public CommandBase Insert(int index, CommandBase command)
        {
            List.Insert(index, command);
            return command;
        }

        public void Remove(CommandBase command)
        {
            List.Remove(command);
        }

        /// <summary>
        /// Searches depth first: each command's key is checked, then for a CommandButton with
        /// children its nested Commands are searched before moving to the next sibling; returns
        /// null if no key matches anywhere.
        /// </summary>
        public CommandBase Find(string key)
        {
            foreach (CommandBase command in List)
            {
                if (command.Key == key)
                {
                    return command;
                }
                else if (command is CommandButton)
                {
                    if (((CommandButton)command).Commands.Count > 0)
                    {
                        CommandBase subcommand = ((CommandButton)command).Commands.Find(key);
                        if (subcommand != null)
                        {
                            return subcommand;
                        }
                    }
                }
            }

            return null;
        }

        public CommandBase this[int index]
        {
            get { return (CommandBase)List[index]; }
        }

        /// <summary>
        /// Unlike Find, this checks only this level and returns the first command with the key, or
        /// null.
        /// </summary>
        public CommandBase this[string key]
        {
            get
            {
                foreach (CommandBase command in List)
                {
                    if (command.Key == key)
                    {
                        return command;
                    }
                }

                return null;
            }
        }
    }
}

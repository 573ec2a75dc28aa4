/*
 * Presents a command as a ToolStripMenuItem, and keeps nearly all of its state on that item. Text,
 * shortcut keys, visibility, the enabled state and the image are read from and written to the
 * item. Each setter raises OnPropertyChanged only when the value really changes. Sub-commands live
 * in a CommandCollection whose add, delete and clear events are mirrored into the item's
 * drop-down, so the two stay in the same order. A click on the item calls OnExecute directly,
 * while Execute goes through OnExecuted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Basis.Windows.Forms.Commands
{
    public class CommandButton : CommandBase
    {
        /// <summary>
        /// Child commands; every change here is copied into _ToolStripItem.DropDownItems by the
        /// handlers wired in the constructor.
        /// </summary>
        private readonly CommandCollection _Commands;
        private readonly ToolStripMenuItem _ToolStripItem;
        /// <summary>
        /// Kept separately because the menu item stores only a bitmap made from the icon, not the
        /// icon itself.
        /// </summary>
        private System.Drawing.Icon _Icon;
        private bool _Handled;

        public CommandButton(string key)
            : base(key)
        {
            _Commands = new CommandCollection();
            _Commands.ListChanged += new ListChangedEventHandler(Commands_ListChanged);
            // The delegate reads _ToolStripItem when it fires, not when it is attached, so it
            // works even though the item is created below. A clear empties the whole drop-down
            // because Commands_ListChanged handles only single adds and deletes.
            _Commands.AfterClear += delegate { _ToolStripItem.DropDownItems.Clear(); };

            _ToolStripItem = new ToolStripMenuItem();
            _ToolStripItem.Name = key;
            _ToolStripItem.Click += new EventHandler(ToolStripItem_Click);

            // These go through the property setters, which compare with the item's current value,
            // so a property-changed event is raised only where the item's default differs.
            this.Visible = true;
            this.Enabled = true;
            this.ShortcutKeys = Keys.None;
        }

        public CommandButton(string key, string text)
            : this(key)
        {
            this.Text = text;
        }

        public CommandButton(string key, string text, System.Drawing.Icon icon)
            : this(key, text)
        {
            this.Icon = icon;
        }

        public CommandButton(string key, string text, Keys shortcutKeys)
            : this(key, text)
        {
            this.ShortcutKeys = shortcutKeys;
        }

        /// <summary>
        /// Chains through the shortcut constructor, so key, text and shortcut are set before the
        /// icon.
        /// </summary>
        public CommandButton(string key, string text, Keys shortcutKeys, System.Drawing.Icon icon)
            : this(key, text, shortcutKeys)
        {
            this.Icon = icon;
        }

        public override ToolStripItem ToolStripItem
        {
            get { return _ToolStripItem; }
        }

        public CommandCollection Commands
        {
            get { return _Commands; }
        }

        public Keys ShortcutKeys
        {
            get { return _ToolStripItem.ShortcutKeys; }
            set
            {
                if (_ToolStripItem.ShortcutKeys != value)
                {
                    _ToolStripItem.ShortcutKeys = value;
                    this.OnPropertyChanged("ShortcutKeys");
                }
            }
        }

        public string Text
        {
            get { return _ToolStripItem.Text; }
            set
            {
                if (_ToolStripItem.Text != value)
                {
                    _ToolStripItem.Text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// A new bitmap is built from the icon on every change. Setting null clears the item's
        /// image.
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get { return _Icon; }
            set
            {
                if (_Icon != value)
                {
                    _Icon = value;
                    _ToolStripItem.Image = value == null ? null : value.ToBitmap();
                    this.OnPropertyChanged("Icon");
                }
            }
        }

        /// <summary>
        /// Maps to Available rather than ToolStripItem.Visible, because Visible reports false
        /// whenever the parent strip is not shown.
        /// </summary>
        public bool Visible
        {
            get { return _ToolStripItem.Available; }
            set
            {
                if (_ToolStripItem.Available != value)
                {
                    _ToolStripItem.Available = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        public override bool Enabled
        {
            get { return _ToolStripItem.Enabled; }
            set
            {
                if (_ToolStripItem.Enabled != value)
                {
                    _ToolStripItem.Enabled = value;
                    this.OnPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// Clears _Handled before OnExecuted runs, so a value left over from an earlier run cannot
        /// suppress this one.
        /// </summary>
        public override void Execute()
        {
            _Handled = false;

            this.OnExecuted(EventArgs.Empty);
        }

        /// <summary>
        /// Runs OnExecute only while _Handled is false. The method is virtual, so derived classes
        /// can change what an execution does.
        /// </summary>
        protected virtual void OnExecuted(EventArgs e)
        {
            if (!_Handled)
            {
                this.OnExecute(e);
            }
        }

        /// <summary>
        /// Added sub-commands are inserted into the drop-down at their index. Deletions remove the
        /// drop-down entry at the same index, so both lists keep the same order. Other change
        /// types are ignored.
        /// </summary>
        private void Commands_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // The command is read back from the collection at the reported index and inserted
                // into the drop-down at that same index.
                CommandBase command = _Commands[e.NewIndex];

                if (command != null)
                {
                    _ToolStripItem.DropDownItems.Insert(e.NewIndex, command.ToolStripItem);
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // For a deletion, NewIndex is the position the item held, which is also its
                // position in the drop-down.
                _ToolStripItem.DropDownItems.RemoveAt(e.NewIndex);
            }
        }

        /// <summary>
        /// A menu click calls OnExecute directly, so it bypasses Execute and the _Handled check.
        /// </summary>
        private void ToolStripItem_Click(object sender, EventArgs e)
        {
            this.OnExecute(e);
        }
    }
}

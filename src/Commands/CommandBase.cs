/*
 * Abstract base for a keyed command: subclasses supply Enabled and the ToolStripItem that shows
 * them, Execute raises Executed through the overridable OnExecute, and OnPropertyChanged lets
 * subclasses tell bound listeners that a property has changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Commands
{
    public abstract class CommandBase : INotifyPropertyChanged
    {
        public event EventHandler Executed;

        /// <summary>
        /// Set once in the constructor; collections find commands by comparing this key, so
        /// duplicate keys make lookups return the first match.
        /// </summary>
        private readonly string _Key;

        /// <param name="key">Should be unique to the application.</param>
        public CommandBase(string key)
        {
            _Key = key;
        }

        public string Key
        {
            get { return _Key; }
        }

        public abstract bool Enabled { get; set; }

        public abstract ToolStripItem ToolStripItem { get; }

        public virtual void Execute()
        {
            OnExecute(EventArgs.Empty);
        }

        protected virtual void OnExecute(EventArgs e)
        {
            if (Executed != null)
            {
                Executed(this, e);
            }
        }

        #region INotifyPropChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

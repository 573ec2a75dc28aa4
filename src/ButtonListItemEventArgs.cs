namespace Basis.Windows.Forms
{
    using System;

    /// <summary>
    /// Names the ButtonListItem an event is about.
    /// </summary>
    public class ButtonListItemEventArgs : EventArgs
    {
        private readonly ButtonListItem _Item;

        public ButtonListItemEventArgs(ButtonListItem item)
        {
            _Item = item;
        }

        public ButtonListItem Item
        {
            get { return _Item; }
        }
    }
}

using System;
using System.ComponentModel;

namespace Basis.Windows.Forms.TabStrip
{
    /// <summary>
    /// Event data naming a page and its index.
    /// </summary>
    public class TabStripEventArgs : EventArgs
    {
        public TabStripEventArgs(TabStripPage page, int index)
        {
            Page = page;
            Index = index;
        }

        public TabStripPage Page { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>
    /// Cancelable variant of TabStripEventArgs; a handler sets Cancel to veto the change.
    /// </summary>
    public class TabStripCancelEventArgs : CancelEventArgs
    {
        public TabStripCancelEventArgs(TabStripPage page, int index, bool cancel) : base(cancel)
        {
            Page = page;
            Index = index;
        }

        public TabStripPage Page { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>
    /// Event data naming a page; raised by TabStripPageCollection.
    /// </summary>
    public class TabStripPageEventArgs : EventArgs
    {
        public TabStripPageEventArgs(TabStripPage page)
        {
            Page = page;
        }

        public TabStripPage Page { get; private set; }
    }
}

using System;
using System.ComponentModel;

namespace Basis.Windows.Forms.GroupBox
{
    /// <summary>
    /// Event data naming a group panel; raised by GroupPanelCollection.
    /// </summary>
    public class GroupPanelEventArgs : EventArgs
    {
        public GroupPanelEventArgs(GroupPanel panel)
        {
            Panel = panel;
        }

        public GroupPanel Panel { get; private set; }
    }

    /// <summary>
    /// Event data naming a group and its index in the box.
    /// </summary>
    public class GroupBoxEventArgs : EventArgs
    {
        public GroupBoxEventArgs(GroupPanel group, int index)
        {
            Group = group;
            Index = index;
        }

        public GroupPanel Group { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>
    /// Cancelable variant of GroupBoxEventArgs; a handler sets Cancel to veto the change.
    /// </summary>
    public class GroupBoxCancelEventArgs : CancelEventArgs
    {
        public GroupBoxCancelEventArgs(GroupPanel group, int index, bool cancel) : base(cancel)
        {
            Group = group;
            Index = index;
        }

        public GroupPanel Group { get; private set; }

        public int Index { get; private set; }
    }
}

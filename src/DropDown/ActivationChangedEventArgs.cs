namespace Basis.Windows.Forms.DropDown
{
    using System;

    /// <summary>
    /// Tells which kind of activation changed.
    /// </summary>
    internal class ActivationChangedEventArgs : EventArgs
    {
        public ActivationChangedEventArgs(ActivationChangeType changeType)
        {
            ChangeType = changeType;
        }

        public ActivationChangeType ChangeType { get; private set; }
    }
}

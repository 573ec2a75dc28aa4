namespace Basis.Windows.Forms.DropDown
{
    using System;

    /// <summary>
    /// Event data of an activation change.
    /// </summary>
    internal class ActivationChangedEventArgs : EventArgs
    {
    }
}

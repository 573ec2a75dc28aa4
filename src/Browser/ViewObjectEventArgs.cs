/*
 * Event data carrying one ViewObject, set by the code that raises the event.
 */
namespace Basis.Windows.Forms.Browser
{
    using System;

    internal class ViewObjectEventArgs : EventArgs
    {
        public ViewObject View { get; set; }
    }
}

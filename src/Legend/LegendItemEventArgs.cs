using System;

namespace Basis.Windows.Forms.Legend
{
    /// <summary>Carries the legend item that was added or removed.</summary>
    public class LegendItemEventArgs : EventArgs
    {
        public LegendItemEventArgs(LegendItem item)
        {
            Item = item;
        }

        public LegendItem Item { get; private set; }
    }
}

/*
 * Built-in minimum summary: reports SummaryTypes.Minimum and starts with the Strings.Minimum
 * resource as its settable display format.
 */
namespace Basis.Windows.Forms.Browser
{
    using Basis.Windows.Forms.Resources;
    using System;

    public class SummaryMinimum : Summary
    {
        public SummaryMinimum()
        {
            this.DisplayFormat = Strings.Minimum;
        }

        public override string DisplayFormat { get; set; }

        public override SummaryTypes Type =>
            SummaryTypes.Minimum;
    }
}

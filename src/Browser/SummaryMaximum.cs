/*
 * Built-in maximum summary: reports SummaryTypes.Maximum and starts with the Strings.Maximum
 * resource as its settable display format.
 */
namespace Basis.Windows.Forms.Browser
{
    using Basis.Windows.Forms.Resources;
    using System;

    public class SummaryMaximum : Summary
    {
        public SummaryMaximum()
        {
            this.DisplayFormat = Strings.Maximum;
        }

        public override string DisplayFormat { get; set; }

        public override SummaryTypes Type =>
            SummaryTypes.Maximum;
    }
}

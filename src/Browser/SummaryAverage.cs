/*
 * Built-in average summary: reports SummaryTypes.Average and starts with the Strings.Average
 * resource as its settable display format.
 */
namespace Basis.Windows.Forms.Browser
{
    using Basis.Windows.Forms.Resources;
    using System;

    public class SummaryAverage : Summary
    {
        public SummaryAverage()
        {
            this.DisplayFormat = Strings.Average;
        }

        public override string DisplayFormat { get; set; }

        public override SummaryTypes Type =>
            SummaryTypes.Average;
    }
}

/*
 * Built-in sum summary: reports SummaryTypes.Sum and starts with the Strings.Sum resource as its
 * settable display format.
 */
namespace Basis.Windows.Forms.Browser
{
    using Basis.Windows.Forms.Resources;
    using System;

    public class SummarySum : Summary
    {
        public SummarySum()
        {
            this.DisplayFormat = Strings.Sum;
        }

        public override string DisplayFormat { get; set; }

        public override SummaryTypes Type =>
            SummaryTypes.Sum;
    }
}

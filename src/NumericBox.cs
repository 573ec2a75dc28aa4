/*
 * Value is never stored directly: the setter only writes Text, and OnTextChanged parses Text back,
 * caching the parsed number and raising ValueChanged only when that number differs from the cached
 * one.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Number input: Value is the number the text reads as (null when it reads as none).</summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(NumericUpDown))]
    public class NumericBox : TextBox
    {
        private decimal? _Value;

        public event EventHandler ValueChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal? Value
        {
            get { return _Value; }
            set { Text = value.HasValue ? value.Value.ToString() : ""; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            decimal number;
            // TryParse reads Text in the current culture, so text such as "abc" or "" gives null.
            // Turning "1.5" into "1.50" compares equal as decimals, so no event is raised.
            decimal? value = decimal.TryParse(Text, out number) ? number : (decimal?)null;
            if (value != _Value)
            {
                _Value = value;
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}

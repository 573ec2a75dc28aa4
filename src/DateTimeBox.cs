/*
 * Date text box whose nullable Value follows its Text, and which raises ValueChanged when the
 * parsed date changes.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>Date input: Value is the date the text reads as (null when it reads as none).</summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.DateTimePicker)), Designer(typeof(Basis.Windows.Forms.Design.DateTimeBoxDesigner))]
    public class DateTimeBox : TextBox
    {
        private DateTime? _Value;

        public event EventHandler ValueChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? Value
        {
            get { return _Value; }
            // Only Text is set; OnTextChanged parses it back into _Value. Null gives "", which
            // fails TryParse, so Value becomes null.
            set { Text = value.HasValue ? value.Value.ToShortDateString() : ""; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            DateTime date;
            // Any text the current culture parses counts, and the time part is dropped; unparsable
            // text means null.
            DateTime? value = DateTime.TryParse(Text, out date) ? date.Date : (DateTime?)null;
            if (value != _Value)
            {
                _Value = value;
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}

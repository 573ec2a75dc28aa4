/*
 * Adds a value object to a text box, kept apart from its text, with an event when that value
 * changes.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.ComponentModel;

    /// <summary>Lookup text box: holds the value chosen for its text and tells when it changes.</summary>
    [ToolboxItem(true)]
    public class TextBoxGrid : TextBox
    {
        private object _SelectedValue;

        public event EventHandler SelectedValueChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedValue
        {
            get { return _SelectedValue; }
            set
            {
                // object.Equals treats two nulls, or equal boxed values, as the same, so such a
                // set raises no event.
                if (!Equals(_SelectedValue, value))
                {
                    _SelectedValue = value;
                    if (SelectedValueChanged != null)
                        SelectedValueChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}

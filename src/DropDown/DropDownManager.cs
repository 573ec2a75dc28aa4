namespace Basis.Windows.Forms.DropDown
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows one control at a time in a borderless window beside its owner and gives the control
    /// back to its parent when the window closes.
    /// </summary>
    internal static class DropDownManager
    {
        private static DropDownForm _Open;

        /// <summary>
        /// Opens the window at <paramref name="location"/> (screen), or, when
        /// <paramref name="leftAligned"/>, left of <paramref name="exclusion"/>. When the window
        /// closes by itself (it lost activation) <paramref name="closeUp"/> is called with
        /// <paramref name="sender"/>.
        /// </summary>
        public static void DropDown(Control owner, Control content, object sender, EventHandler closeUp, Rectangle exclusion, Size size, Point location, bool leftAligned)
        {
            CloseDropDown(_Open == null ? null : _Open.Owner);
            if (leftAligned)
                location.X = exclusion.Left - size.Width;
            _Open = new DropDownForm(owner, content, sender, closeUp);
            _Open.Bounds = new Rectangle(location, size);
            _Open.Show(owner.FindForm());
        }

        /// <summary>
        /// Closes the window opened for <paramref name="owner"/> or for a control inside it.
        /// </summary>
        public static void CloseDropDown(Control owner)
        {
            if (_Open != null && owner != null && (owner == _Open.Owner || owner.Contains(_Open.Owner)))
            {
                DropDownForm form = _Open;
                _Open = null;
                form.Close();
            }
        }

        private class DropDownForm : System.Windows.Forms.Form, IOwnedForm
        {
            private readonly Control _Owner, _Content, _Parent;
            private readonly int _Index;
            private readonly bool _Visible;
            private readonly object _Sender;
            private readonly EventHandler _CloseUp;

            public DropDownForm(Control owner, Control content, object sender, EventHandler closeUp)
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                _Owner = owner;
                _Content = content;
                _Sender = sender;
                _CloseUp = closeUp;
                _Parent = content.Parent;
                _Index = _Parent.Controls.GetChildIndex(content);
                _Visible = content.Visible;
                Controls.Add(content);
                content.Visible = true;
            }

            /// <summary>
            /// The owner control, not the owner form.
            /// </summary>
            public new Control Owner
            {
                get { return _Owner; }
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                if (_Open == this)
                {
                    _Open = null;
                    Close();
                    if (_CloseUp != null)
                        _CloseUp(_Sender, EventArgs.Empty);
                }
            }

            /// <summary>
            /// The content goes back before the closed window disposes its children.
            /// </summary>
            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                _Parent.Controls.Add(_Content);
                _Parent.Controls.SetChildIndex(_Content, _Index);
                _Content.Visible = _Visible;
                base.OnFormClosed(e);
            }
        }
    }
}

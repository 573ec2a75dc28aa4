/*
 * Wraps a borderless ExtendedTextBox inside an EmbedControlHost so it behaves like a standard text
 * box, forwarding its properties and methods to the inner box. Initialize builds and configures
 * the inner box, hands it to the host as EmbeddedControl and pads the container around it.
 * WireEvents re-raises the inner TextChanged as the host's own. ReadOnly changes are copied down
 * to the inner box, and validation reads and stores its error state and text through
 * ISupportsValidation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.ExtendedControls;
using Basis.Windows.Forms.Validation;

namespace Basis.Windows.Forms
{
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.TextBox)),
    Designer(typeof(Basis.Windows.Forms.Design.TextBoxDesigner))]
    public class TextBox : EmbedControlHost, ISupportsValidation
    {
        private const int PREFERREDHEIGHT = 20;
        /// <summary>
        /// Inner editor that holds the real text and state; every forwarding member dereferences
        /// it, so it must exist before any of them runs.
        /// </summary>
        private ExtendedTextBox _TextBox;

        public TextBox()
        {
            // Creates the inner box first, since the property accessors below assume it is not
            // null.
            Initialize();
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), EditorBrowsable(EditorBrowsableState.Always)]
        public CharacterCasing CharacterCasing
        {
            get { return _TextBox.CharacterCasing; }
            set { _TextBox.CharacterCasing = value; }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return _TextBox.Text; }
            set
            {
                // Skipping an equal value avoids an inner TextChanged, which WireEvents would
                // otherwise pass on as the host's TextChanged.
                if (_TextBox.Text != value){
                    _TextBox.Text = value;
                }
            }
        }

        public string NullText
        {
            // Maps to the inner box's cue banner, the hint text shown when the box is empty.
            get { return _TextBox.CueBanner; }
            set { _TextBox.CueBanner = value; }
        }

        [Browsable(false), DefaultValue(true), EditorBrowsable(EditorBrowsableState.Never), RefreshProperties(RefreshProperties.Repaint)]
        public override bool AutoSize
        {
            // Returns false while the inner box is still null, so a read before Initialize does
            // not throw; the setter has no such guard.
            get { return _TextBox != null && _TextBox.AutoSize; }
            set
            {
                if (_TextBox.AutoSize != value){
                    _TextBox.AutoSize = value;
                    // Height is fixed only for single-line boxes, so a multiline box can still be
                    // resized vertically.
                    if (!Multiline){
                        this.SetStyle(System.Windows.Forms.ControlStyles.FixedHeight, value);
                    }
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get { return _TextBox.SelectedText; }
            set { _TextBox.SelectedText = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return _TextBox.SelectionStart; }
            set { _TextBox.SelectionStart = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return _TextBox.SelectionLength; }
            set { _TextBox.SelectionLength = value; }
        }

        public HorizontalAlignment TextAlign
        {
            get { return _TextBox.TextAlign; }
            set { _TextBox.TextAlign = value; }
        }

        public virtual bool Multiline
        {
            get { return _TextBox.Multiline; }
            set
            {
                _TextBox.Multiline = value;
            }
        }

        public virtual ScrollBars ScrollBars
        {
            get { return _TextBox.ScrollBars; }
            set
            {
                _TextBox.ScrollBars = value;
            }
        }

        public virtual char PasswordChar
        {
            get { return _TextBox.PasswordChar; }
            set
            {
                _TextBox.PasswordChar = value;
            }
        }

        public void SelectAll()
        {
            _TextBox.SelectAll();
        }

        public int MaxLength
        {
            get { return _TextBox.MaxLength; }
            set
            {
                _TextBox.MaxLength = value;
            }
        }

        public void ScrollToCaret()
        {
            _TextBox.ScrollToCaret();
        }

        private void Initialize()
        {
            _TextBox = new ExtendedTextBox();
            // The host's AutoSize reads this inner value, so it starts out false.
            _TextBox.AutoSize = false;
            _TextBox.BorderStyle = BorderStyle.None;
            _TextBox.Multiline = false;
            _TextBox.ScrollBars = ScrollBars.None;
            _TextBox.TextAlign = HorizontalAlignment.Left;
            _TextBox.HideSelection = true;
            // Takes its starting height from the inner box rather than from DefaultSize.
            this.Height = _TextBox.Height;
            EmbeddedControl = _TextBox;
            // Insets the borderless inner box by 2 pixels on the left, top and right, with none at
            // the bottom.
            EmbedContainer.Padding = new Padding(2, 2, 2, 0);
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, PREFERREDHEIGHT); }
        }

        protected override void WireEvents()
        {
            base.WireEvents();
            // Re-raises the inner change through the host's OnTextChanged, so subscribers on the
            // host are notified.
            _TextBox.TextChanged += ((object sender, EventArgs e) =>
            {
                OnTextChanged(e);
            });
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            // Copies the state down before the base raises its event, so handlers already see the
            // inner box updated.
            _TextBox.ReadOnly = ReadOnly;
            base.OnReadOnlyChanged(e);
        }

        ErrorInfo ISupportsValidation.ErrorInfo
        {
            get { return _TextBox.ErrorInfo; }
            set
            {
                _TextBox.ErrorInfo = value;
            }
        }

        object ISupportsValidation.GetValue()
        {
            return GetValidationValue();
        }

        /// <summary>
        /// Virtual so derived controls can return another value for validation; by default it
        /// returns the inner box's raw text.
        /// </summary>
        protected virtual object GetValidationValue()
        {
            return this._TextBox.Text;
        }       
    }
}

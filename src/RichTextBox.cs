namespace Basis.Windows.Forms
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Design;
    using System;

    /// <summary>Implements an extended RichTextBox that support Enter, Validating and AutoHeight.</summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.RichTextBox))]
    [Designer(typeof(TextBoxDesigner))]
    public class RichTextBox : EmbedControlHost, Validation.ISupportsValidation
    {
        /// <summary>
        /// Default height used by DefaultSize; the width there is fixed at 100.
        /// </summary>
        private const int PREFERREDHEIGHT = 20;

        /// <summary>
        /// Created in Initialize during construction; every delegating member below assumes it is
        /// set.
        /// </summary>
        private System.Windows.Forms.RichTextBox _TextBox;

        public RichTextBox()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the tIndicates the current text of the box is marked as modified. It is set to true when the box is modified. You can manually set it to true or false as well.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]//设定序列化属性的状态是隐藏（invisible）序列化或可视化
        [EditorBrowsable(EditorBrowsableState.Always)]//编辑状态在属性选项卡中可见性
        [Browsable(true)]//设计状态可见性，false时，在属性栏中不可见        
        public override string Text { get { return this._TextBox.Text; } set { this._TextBox.Text = value; } }

        /// <summary>Gets or sets a value indicating whether auto height.</summary>  
        [DefaultValue(true)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public override bool AutoSize
        {
            // AutoSize lives on the inner box, which Initialize sets to false, so a new control
            // reports false here.
            get { return this._TextBox != null && this._TextBox.AutoSize; }
            set
            {
                if (_TextBox.AutoSize != value)
                {
                    this._TextBox.AutoSize = value;

                    // FixedHeight follows AutoSize only in single-line mode. Multiline mode leaves
                    // the style unchanged, and changing Multiline later does not revisit it.
                    if (!this.Multiline)
                    {
                        if (value)
                        {
                            this.SetStyle(ControlStyles.FixedHeight, true);
                        }
                        else
                        {
                            this.SetStyle(ControlStyles.FixedHeight, false);
                        }
                    }

                    // Raised only when the value actually changed.
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets a string that is the currently selected text in the RichEdit control.</summary>  
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedText { get { return this._TextBox.SelectedText; } set { this._TextBox.SelectedText = value; } }

        /// <summary>Gets or sets the starting point of text selected in the box.</summary>       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]//序列化或可视化
        [Browsable(false)]
        public int SelectionStart { get { return this._TextBox.SelectionStart; } set { this._TextBox.SelectionStart = value; } }

        /// <summary>Gets or sets the number of characters selected in the box.</summary>       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionLength { get { return this._TextBox.SelectionLength; } set { this._TextBox.SelectionLength = value; } }

        /// <summary>Gets or sets a value indicating whether this is a multiline text box.</summary>        
        public virtual bool Multiline
        {
            // Delegates straight to the inner box; the host's FixedHeight style is not updated
            // here.
            get { return this._TextBox.Multiline; }
            set { this._TextBox.Multiline = value; }
        }

        /// <summary>Gets or sets the scroll bars.</summary>        
        public RichTextBoxScrollBars ScrollBars { get { return this._TextBox.ScrollBars; } set { this._TextBox.ScrollBars = value; } }

        /// <summary>Get the rtf format</summary>         
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Rtf { get { return this._TextBox.Rtf; } set { this._TextBox.Rtf = value; } }

        /// <summary>Gets or sets the color of the selected text.</summary>         
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public System.Drawing.Color SelectionColor { get { return this._TextBox.SelectionColor; } set { this._TextBox.SelectionColor = value; } }

        /// <summary>Gets or sets the alignment of the selected text.</summary>         
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public HorizontalAlignment SelectionAlignment { get { return this._TextBox.SelectionAlignment; } set { this._TextBox.SelectionAlignment = value; } }


        /// <summary>Selects all text in the text or rich text box.</summary>
        public void SelectAll()
        {
            this._TextBox.SelectAll();
        }


        /// <summary>Gets or sets the maximum number of characters the user can type or paste into the text box control.</summary>
        public int MaxLength { get { return this._TextBox.MaxLength; } set { this._TextBox.MaxLength = value; } }

        /// <summary>Scrolls the contents of the control to the current caret position.</summary>
        public void ScrollToCaret()
        {
            this._TextBox.ScrollToCaret();
        }

        /// <summary>Clears all text from the text box control.</summary>
        public void Clear()
        {
            this._TextBox.Clear();
        }

        /// <summary>Appends text to the current text of text box.</summary>
        /// <param name="text">The string to append to the text.</param>
        public void AppendText(string text)
        {
            this._TextBox.AppendText(text);
        }

        /// <summary>Appends text to the current text of text box.</summary>
        /// <param name="text">The string to append to the text.</param>
        public void AppendLine(string text)
        {
            // A line break is added only when the box already has text, so the first line does not
            // start empty. Example: on an empty box, "a" gives "a", and "b" afterwards gives "a",
            // a line break, then "b". Null text appends nothing on an empty box and only a line
            // break otherwise.
            this._TextBox.AppendText((string.IsNullOrEmpty(this._TextBox.Text) ? "" : Environment.NewLine) + text);
        }
         
        private void Initialize()
        {
            // The inner box has no border of its own and starts multiline and without auto sizing.
            // HideSelection hides the selection while the box is not focused.
            this._TextBox = new System.Windows.Forms.RichTextBox()
            {
                AutoSize=false,
                BorderStyle = BorderStyle.None,
                Multiline=true,
                HideSelection = true
            };

            // From here on the host owns and lays out the inner box.
            this.EmbeddedControl = this._TextBox;

            // Two pixels of padding on the left, top and right around the inner box, and none at
            // the bottom.
            this.EmbedContainer.Padding = new Padding(2, 2, 2, 0);
        }

        protected override Size DefaultSize 
        { 
            get 
            { 
                return new Size(100, PREFERREDHEIGHT); 
            } 
        }

        protected override void WireEvents()
        {
            base.WireEvents();

            // Text is delegated, so the host would not raise TextChanged by itself. This relays
            // each change with the host as sender.
            _TextBox.TextChanged += (object sender, EventArgs e) =>
            {
                this.OnTextChanged(e);
            };
        }
         
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            // Pushes the host's ReadOnly into the inner box before the base runs, so anything
            // triggered from the base already sees both in step.
            this._TextBox.ReadOnly = this.ReadOnly;
            base.OnReadOnlyChanged(e);
        }

        Validation.ErrorInfo Validation.ISupportsValidation.ErrorInfo { get; set; } = new Validation.ErrorInfo();

        object Validation.ISupportsValidation.GetValue()
        {
            return GetValidationValue();
        }

        protected virtual object GetValidationValue()
        {
            // Validation uses the plain text, not Rtf; derived classes can override to supply
            // another value.
            return this._TextBox.Text;
        }
    }
}

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Basis.Windows.Forms.Renderer;
using Basis.Windows.Forms.Validation;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Basis.Windows.Forms
{
    /// <summary>
    /// Textbox, die dem Anwender die Eingabe über eine Maske erlaubt.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.MaskedTextBox)), Designer(typeof(Basis.Windows.Forms.Design.TextBoxDesigner))]
    public class MaskedTextBox : EmbedControlHost, ISupportsValidation
    {
        #region -- Private Fields   ----------------------------------------

        /// <summary>
        /// Single-line masked input hosted in EmbedControlHost. State lives in the inner
        /// ExtendedMaskedTextBox, and this class forwards properties and re-raises events. The 20
        /// px height feeds DefaultSize.
        /// </summary>
        const int PREFERREDHEIGHT = 20;
        Basis.Windows.Forms.ExtendedControls.ExtendedMaskedTextBox _MaskedTextBox;
        #endregion
        
        #region -- Events   ----------------------------------------
        /// <summary>
        /// Occurs when the value of the <see cref="AcceptsTab" /> property changes.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler AcceptsTabChanged;
  	// Ereignis ausgeblendet MultilineChanged
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler MultilineChanged;
        /// <summary>
        /// Tritt ein, wenn der Wert der Eigenschaft <see cref="IsOverwriteMode" /> des Steuerelements <see cref="MaskedTextBox" /> geändert wird.
        /// </summary>
        public event EventHandler IsOverwriteModeChanged;
        /// <summary>
        /// Tritt ein, wenn der Wert der Eigenschaft <see cref="Mask"/> des Steuerelements <see cref="MaskedTextBox"/> geändert wird.
        /// </summary>
        public event EventHandler MaskChanged;
        /// <summary>
        /// Tritt ein, wenn ein Anwender einen Eingabezeichen eingibt und die Maske einen Ganzzahlwert fordert.
        /// </summary>
        public event MaskInputRejectedEventHandler MaskInputRejected;
        /// <summary>
        /// Tritt ein, wenn der Wert der Eigenschaft <see cref="TextAlign" /> des Steuerelements <see cref="MaskedTextBox" /> geändert wird.
        /// </summary>
        public event EventHandler TextAlignChanged;
        /// <summary>
        /// Tritt ein, wenn die Eingabe über die Eigenschaft <see cref="ValidatingType" /> abgeschlossen ist.
        /// </summary>
        public event TypeValidationEventHandler TypeValidationCompleted;
        #endregion
        
        #region -- Constructor   ----------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="MaskedTextBox"/> class.
        /// </summary>
        public MaskedTextBox()
        {
            // Creates and embeds the inner box. Every forwarding member below depends on this
            // having run.
            this.Initialize();
        }
        #endregion
        
        #region -- Public Instance Properties   ----------------------------------------
        #region ++ Eigenschaft(Text) ==================
	/// <summary>
	/// Text is read from and written to the inner box. Visible serialization makes the designer
	/// persist it; the host's own base Text is not used.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public override string Text { get { return this._MaskedTextBox.Text; } set { this._MaskedTextBox.Text = value; } }
	#endregion
        #region ++ Eigenschaft(AcceptsTab) ==================
        /// <summary>
        /// Gibt einen Wert zurück, der angibt, ob der Benutzer Tabulatorzeichen in das Steuerelement eingeben kann. <see cref="TextBox"/>.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AcceptsTab { get { return false; } }
        #endregion
        #region ++ Eigenschaft(AllowPromptAsInput) ==================
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Eingabeaufforderung für einen bestimmten maskierten Bereich akzeptiert wird, oder legt diesen fest.
        /// </summary>
        public virtual bool AllowPromptAsInput
        {
            get
            {
                return this._MaskedTextBox.AllowPromptAsInput;
            }
            set
            {
                // Assigns only on an actual change, as AsciiOnly, HidePromptOnLeave, InsertKeyMode
                // and PromptChar also do.
                if (value != this._MaskedTextBox.AllowPromptAsInput)
                {
                    this._MaskedTextBox.AllowPromptAsInput = value;
                }
            }
        }
        #endregion
        #region ++ Eigenschaft(AsciiOnly) ==================
        /// <summary>
        /// Gibt einen Wert zurück oder legt diesen fest, der den Benutzer auf ASCII-Eingabe in dem Steuerelement begrenzt.
        /// </summary>
        public virtual bool AsciiOnly
        {
            get
            {
                return this._MaskedTextBox.AsciiOnly;
            }
            set
            {
                if (value != this._MaskedTextBox.AsciiOnly)
                {
                    this._MaskedTextBox.AsciiOnly = value;
                }
            }
        } 
        #endregion
        #region ++ Eigenschaft(Culture) ==================
        /// <summary>
        /// Ruft ab oder legt fest, welche Kultur auf diese <see cref="MaskedTextBox"/> angewendet.
        /// </summary>
        /// <returns>
        /// Eine <see cref="CultureInfo"/> Objekt, die die Sprache ist, auf dieses <see cref="MaskedTextBox"/> angewendet.
        /// </returns>
        public virtual System.Globalization.CultureInfo Culture
        {
            get
            {
                return this._MaskedTextBox.Culture;
            }
            set
            {
                // Rejected here so a null culture never reaches the inner box. Otherwise
                // Equals(null) would be false and null would be assigned.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                // An equal culture is not assigned again.
                if (!_MaskedTextBox.Culture.Equals(value))
                {
                    this._MaskedTextBox.Culture = value;
                }
            }
        }
        #endregion
        #region ++ Eigenschaft(CutCopyMaskFormat) ==================
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob der Text, der in der Zwischenablage platziert wird, alle Maske enthält, oder legt diesen fest.
        /// </summary>
        /// <returns>
        /// Eine <see cref="MaskFormat"/> Wert, der angibt, welche optionalen Maskenzeichen im Text enthalten sind, in die Zwischenablage kopiert.Der Standardwert ist <see cref="MaskFormat.IncludeLiterals"/>.
        /// </returns>
        [DefaultValue(MaskFormat.IncludeLiterals)]
        public virtual MaskFormat CutCopyMaskFormat
        {
            get
            {
                return this._MaskedTextBox.CutCopyMaskFormat;
            }
            set
            {
                // Controls which mask characters go to the clipboard on cut or copy. It does not
                // change Text.
                this._MaskedTextBox.CutCopyMaskFormat = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(FormatProvider) ==================
        /// <summary>
        /// Ruft ab oder legt fest, welche Formatierungen verwendet werden, um die Ansicht aller Formate, einschließlich Datum und zu ändern Währungswerte.
        /// </summary>
        /// <returns>A <see cref="IFormatProvider"/> Objekt, die das Format beschreibt, in der Werte anzeigen.Der Standardwert wird aus der <see cref="CultureInfo"/> Objekt, auf das Steuerelement angegeben.</returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IFormatProvider FormatProvider
        {
            get
            {
                return this._MaskedTextBox.FormatProvider;
            }
            set
            {
                this._MaskedTextBox.FormatProvider = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(HidePromptOnLeave) ==================
        /// <summary>
        /// Ruft einen Wert ab der angibt, ob das Eingabeaufforderung-Zeichen aus der angezeigten Text entfernt, wenn das <see cref="MaskedTextBox"/> den Fokus verfügt über, oder legt diesen fest.
        /// </summary>
        /// <returns>
        /// true,  dass Eingabeaufforderung-Zeichen in Bereichen von der maskierten Eingabe unzulässig angibt, werden die Eingabeaufforderung-Zeichen entfernt; andernfalls, false.Der Standardwert ist false.Änderungen an dieser Eigenschaft wirken sich auf die Anzeige, die Eigenschaft <see cref="Text"/> hat keine Auswirkungen auf den Eingabeaufforderung-Wert.
        /// </returns>
        [DefaultValue(false)]
        public virtual bool HidePromptOnLeave
        {
            get
            {
                return this._MaskedTextBox.HidePromptOnLeave;
            }
            set
            {
                if (this._MaskedTextBox.HidePromptOnLeave != value)
                {
                    this._MaskedTextBox.HidePromptOnLeave = value;
                }
            }
        }
        #endregion
        #region ++ Eigenschaft(InsertKeyMode) ==================
        /// <summary>
        /// Ruft einen Wert ab, der gibt an, wie die Tastaturtaste INS Antworten auf das <see cref="MaskedTextBox"/> zugegriffen wird, oder legt diesen fest.
        /// </summary>
        /// <returns>A <see cref="InsertKeyMode"/> Wert, der angibt, ob das Steuerelement im Modus aktiviert oder deaktiviert ist.Der Standardwert ist <see cref="InsertKeyMode.Default"/>.</returns>
        [DefaultValue(InsertKeyMode.Default)]
        public virtual InsertKeyMode InsertKeyMode
        {
            get
            {
                return this._MaskedTextBox.InsertKeyMode;
            }
            set
            {
                if (this._MaskedTextBox.InsertKeyMode != value)
                {
                    this._MaskedTextBox.InsertKeyMode = value;
                }
            }
        }
        #endregion
        #region ++ Eigenschaft(IsOverwriteMode) ==================
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das <see cref="MaskedTextBox"/> befindet sich im Modus überschreiben.
        /// </summary>
        /// <returns>
        /// true  Die MaskedTextBox Steuerelement befindet sich im Modus überschreiben; false. Die MaskedTextBox nicht im Überschreibmodus.
        /// </returns>
        [Browsable(false)]
        public virtual bool IsOverwriteMode
        {
            get
            {
                // Read-only. The result depends on InsertKeyMode and on the Insert key state in
                // the inner box.
                return this._MaskedTextBox.IsOverwriteMode;
            }
        }
        #endregion
        #region ++ Eigenschaft(Lines) ==================
        /// <summary>
        /// Ruft die Zeilen in der Steuerung abgerufene der Text ab.
        /// </summary>
        /// <returns>Ein Array von Zeichenfolgen, dass jedes Element die Textinhalt der Mehrzeilenmaskierte Textfelder repräsentiert.</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string[] Lines
        {
            get
            {
                return this._MaskedTextBox.Lines;
            }
        }
        #endregion
        #region ++ Eigenschaft(Mask) ==================
        /// <summary>
        /// Ruft ab oder legt fest, die Primärschlüssel Zeichenfolge, die Eingabeformat festlegt, erstellt eine Grenze für Benutzereingaben, und die Trennzeichen im <see cref="MaskedTextBox"/>.
        /// </summary>
        /// <returns>
        /// Die Hauptdatenschlüsselzeichenfolge.Der Standardwert ist eine leere Zeichenfolge ("").
        /// </returns>
	public virtual string Mask
        {
            get
            {
                return this._MaskedTextBox.Mask;
            }
            set
            {
                // Forwarded without a change check. MaskChanged reaches listeners of this control
                // through WireEvents.
                this._MaskedTextBox.Mask = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(MaskCompleted) ==================
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob alle der erforderlichen Eingaben in die Maske hinzugefügt wurden.
        /// </summary>
        /// <returns>
        /// true Wenn alle der erforderlichen Input in der Maske abgeschlossen ist; andernfalls.false jegliche Eingabe überprüft oder fehlende Angaben werden in der Maske und nicht alle der erforderlichen Eingaben in der Maske abgeschlossen.
        /// </returns>
        [Browsable(false)]
        public virtual bool MaskCompleted
        {
            get
            {
                // True once every required position is filled. Optional positions may still be
                // empty.
                return this._MaskedTextBox.MaskCompleted;
            }
        }
        #endregion
        #region ++ Eigenschaft(MaskedTextProvider) ==================
        /// <summary>
        /// Ruft ein <see cref="MaskedTextProvider"/> zugeordnet mit diesem <see cref="MaskedTextBox"/> ab.
        /// </summary>
        /// <returns>Die <see cref="MaskedTextProvider"/> Objekt, die die Eingabe für dieses steuert <see cref="MaskedTextBox"/>.</returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MaskedTextProvider MaskedTextProvider
        {
            get
            {
                return this._MaskedTextBox.MaskedTextProvider;
            }
        }
        #endregion
        #region ++ Eigenschaft(MaskFull) ==================
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das <see cref="MaskedTextBox"/> zugehörige <see cref="MaskedTextBox.MaskedTextProvider"/> maskingsprogramm Kapazität erreicht hat, oder legt diesen fest.
        /// </summary>
        /// <returns>
        /// true  <see cref="MaskedTextBox"/> Eigenschaft <see cref="MaskedTextBox.MaskCompleted"/> kann in der Maske neue Eingaben erstellen.
        /// </returns>
        [Browsable(false)]
        public virtual bool MaskFull
        {
            get
            {
                // Stricter than MaskCompleted: true only when required and optional positions are
                // all filled.
                return this._MaskedTextBox.MaskFull;
            }
        }
        #endregion
        #region ++ Eigenschaft(MaxLength) ==================
        /// <summary>
        /// Ruft die maximale Anzahl der Zeichen ab, die als Eingabe akzeptiert werden können.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MaxLength { get { return this._MaskedTextBox.MaxLength; } }
        #endregion
        #region ++ Eigenschaft(PasswordChar) ==================
        /// <summary>
        /// Ruft ab oder legt fest, das <see cref="Nullable"/> Zeichen zum Maskieren ein Kennwort im <see cref="MaskedTextBox"/>.
        /// </summary>
        /// <returns>
        /// Das Zeichen zum Anzeigen von Kennwörtern in diesem <see cref="MaskedTextBox"/> oder null, wenn auf dieses Steuerelement nicht konfiguriert, um Kennwörter zu unterstützen.Der Standardwert ist null.
        /// </returns>
        [DefaultValue('\0')]
        public virtual char PasswordChar
        {
            get
            {
                return this._MaskedTextBox.PasswordChar;
            }
            set
            {
                // '\0', the default, shows input as typed. Any other character hides each entered
                // character.
                this._MaskedTextBox.PasswordChar = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(PromptChar) ==================
        /// <summary>
        /// Ruft ab oder legt fest, welche Eingabe-Symbol Platzhalter für Konsolen Richtige einzelnen Felder Input angeboten werden in der Regel erwartet.
        /// </summary>
        /// <returns>
        /// Das Zeichen zum Anzeigen von Bereichen der Benutzereingabe.Der Standardwert ist ein Unterstrich ("_").
        /// </returns>
        [Localizable(true), DefaultValue('_')]
        public virtual char PromptChar
        {
            get
            {
                return this._MaskedTextBox.PromptChar;
            }
            set
            {
                if (this._MaskedTextBox.PromptChar != value)
                {
                    this._MaskedTextBox.PromptChar = value;
                }
            }
        }
        #endregion
        #region ++ Eigenschaft(ValidatingType) ==================
        /// <summary>
        /// Ruft ab oder legt fest, ein Typ, die der Abschluss eingegebenen Daten in eine <see cref="MaskedTextBox"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="Type"/> Objekt, dessen Wert in das Steuerelement auf das Steuerelement verloren gegangen, den Fokus wird überprüft eingegeben.
        /// </returns>
        [DefaultValue(null), Browsable(false)]
        public virtual Type ValidatingType
        {
            get
            {
                // When set, the inner box parses its text into this type on leaving focus and
                // raises TypeValidationCompleted, which is re-raised here. Null turns the parsing
                // off.
                return this._MaskedTextBox.ValidatingType;
            }
            set
            {
                this._MaskedTextBox.ValidatingType = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(AutoSize) ==================
        /// <summary>
        /// Gets or sets a value indicating whether control should resize to fit its contents.
        /// </summary>
        [Browsable(false), DefaultValue(true), EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoSize
        {
            get { return this._MaskedTextBox != null && this._MaskedTextBox.AutoSize; }
            set
            {
                // Same-value assignments do nothing and raise no AutoSizeChanged.
                if (_MaskedTextBox.AutoSize != value)
                {
                    _MaskedTextBox.AutoSize = value;

                    // FixedHeight is tied to AutoSize only for single-line boxes. Initialize makes
                    // the inner box single-line and this class exposes no setter for Multiline.
                    if (!this.Multiline)
                    {
                        this.SetStyle(ControlStyles.FixedHeight, value);
                    }
                    // Raised on the host directly, because WireEvents does not forward the inner
                    // box's AutoSizeChanged.
                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }
        #endregion
        #region ++ Eigenschaft(SelectedText) ==================
        /// <summary>
        /// Ruft einen <see cref="string"/> enthält die auswählt werden Steuerelement Textwert kennzeichnen oder ersetzt den ausgewählten Text im Steuerelement.
        /// </summary>
        /// <returns>Kennzeichnet oder andernfalls eine Zeichenfolge enthält die ausgewählte Text im <see cref="MaskedTextBox"/> Steuerelement zurückgibt.</returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string SelectedText
        {
            get
            {
                return this._MaskedTextBox.SelectedText;
            }
            set
            {
                this._MaskedTextBox.SelectedText = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(SelectionStart) ==================
        /// <summary>
        /// Ruft die Position innerhalb des aktuellen Textes aus, wo eine Texteingabe beginnen darf oder legt diesen fest.
        /// </summary>
        /// <returns>
        /// Die Position innerhalb des aktuellen Texts, wo der Benutzer beginnen kann, Text einzugeben.
        /// </returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int  SelectionStart
        {
            get
            {
                return this._MaskedTextBox.SelectionStart;
            }
            set
            {
                this._MaskedTextBox.SelectionStart = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(SelectionLength) ==================
        /// <summary>
        /// Ruft die Länge der aktuellen Auswahl im <see cref="MaskedTextBox"/> abrufen oder legt die Anzahl der Zeichen in den aktuellen Auswahl.
        /// </summary>
        /// <returns>
        /// Die erforderliche Zeichenanzahl in der aktuellen Auswahl ist.
        /// </returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int  SelectionLength
        {
            get
            {
                return this._MaskedTextBox.SelectionLength;
            }
            set
            {
                this._MaskedTextBox.SelectionLength = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(TextAlign) ==================
        /// <summary>
        /// Ruft ab oder legt fest, welches <see cref="HorizontalAlignment"/> anzeigende Werte in der <see cref="MaskedTextBox"/> verwendet wird.
        /// </summary>
        /// <returns>
        /// Ein <see cref="HorizontalAlignment"/> Wert, der der Ausrichtung des Textes in dem angibt <see cref="MaskedTextBox"/>.Der Standardwert ist <see cref="HorizontalAlignment.Left"/>.
        /// </returns>
        public virtual HorizontalAlignment TextAlign
        {
            get
            {
                return this._MaskedTextBox.TextAlign;
            }
            set
            {
                // TextAlignChanged from the inner box is re-raised through WireEvents.
                this._MaskedTextBox.TextAlign = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(Multiline) ==================
        /// <summary>
        /// Ruft einen Wert ab, der angibt, dass es sich um ein mehrzeiliges <see cref="MaskedTextBox"/>.
        /// </summary>
        /// <returns>
        /// true  Die MaskedTextBox Steuerelement unterstützt Mehrzeilentext; andernfalls false.
        /// </returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool Multiline
        {
            get
            {
                // Read-only here. Initialize sets the inner box to single-line.
                return this._MaskedTextBox.Multiline;
            }
        }
        #endregion
        #region ++ Eigenschaft(SkipLiterals) ==================
        /// <summary>
        /// Ruft einen Wert ab, der die " " Trennzeichen zwischen der Eingabe überspringt oder legt diesen fest.
        /// </summary>
        /// <returns>
        /// true den Literalwerten übersprungen werden; andernfalls, false.Der Standardwert ist true.
        /// </returns>
	[DefaultValue(true)]
        public virtual bool SkipLiterals
        {
            get
            {
                return this._MaskedTextBox.SkipLiterals;
            }
            set
            {
                // When true, typing skips over literal positions of the mask instead of requiring
                // them to be entered.
                this._MaskedTextBox.SkipLiterals = value;
            }
        }
        #endregion
        #region ++ Eigenschaft(TextMaskFormat) ==================
        /// <summary>
        /// Gibt einen Wert zurück oder legt diesen fest, der angibt, ob die <see cref="MaskedTextBox"/> "Trennzeichen" gibt Maske bereit in den Wert des <see cref="MaskedTextBox.Text"/> Eigenschaft enthalten soll.
        /// </summary>
        /// <returns>
        /// A <see cref="MaskFormat"/> Wert, der angibt, ob die Maske von <see cref="MaskedTextBox"/> "Trennzeichen" gibt Maske bereit in den Wert des <see cref="MaskedTextBox.Text"/> Eigenschaft enthalten unabhängig.Der Standardwert ist <see cref="MaskFormat.IncludeLiterals"/>.
        /// </returns>
        [DefaultValue(MaskFormat.IncludeLiterals)]
        public virtual MaskFormat TextMaskFormat
        {
            get
            {
                return this._MaskedTextBox.TextMaskFormat;
            }
            set
            {
                // Decides whether literals and prompts appear in Text, and therefore in
                // GetValidationValue. With IncludeLiterals, mask "00/00" and input 1234 give
                // "12/34".
                this._MaskedTextBox.TextMaskFormat = value;
            }
        }
	#endregion
        #endregion

        #region -- Private Methods   ----------------------------------------
        /// <summary>
        /// Initializes the element.
        /// </summary>
        void Initialize()
        {
            _MaskedTextBox = new Basis.Windows.Forms.ExtendedControls.ExtendedMaskedTextBox();

            // The border is drawn by the host, not by the inner box.
            _MaskedTextBox.BorderStyle = BorderStyle.None;
            _MaskedTextBox.Multiline = false;
            _MaskedTextBox.TextAlign = HorizontalAlignment.Left;

            EmbeddedControl = _MaskedTextBox;

            // There is no bottom padding. At the default height of 20 px, 2 px go above the text,
            // leaving 18 px for the inner box.
            EmbedContainer.Padding = new Padding(2, 2, 2, 0);
        }
        #endregion
        
        #region -- Protected Methods   ----------------------------------------
        /// <summary>
        /// Allows to specify what the default size should be.
        /// </summary>
        protected override Size DefaultSize { get { return new Size(100, PREFERREDHEIGHT); } }

        /// <summary>
        /// Attaches the events.
        /// </summary>
        protected override void WireEvents()
        {
            // Base wiring runs first. Each lambda re-raises an inner event through the matching
            // virtual On method, with this control as sender.
            base.WireEvents();
            // Goes through OnTextChanged so the host's own TextChanged fires and overrides of
            // OnTextChanged see the change.
            this._MaskedTextBox.TextChanged += (object sender, EventArgs e) => { this.OnTextChanged(e); };
            this._MaskedTextBox.AcceptsTabChanged += (object sender,EventArgs e) => { OnAcceptsTabChanged(e); };
            this._MaskedTextBox.MultilineChanged += (object sender,EventArgs e) => { OnMultilineChanged(e); };
            this._MaskedTextBox.IsOverwriteModeChanged += (object sender,EventArgs e) => { OnIsOverwriteModeChanged(e); };
            this._MaskedTextBox.MaskChanged += (object sender,EventArgs e) => { OnMaskChanged(e); };
            this._MaskedTextBox.TextAlignChanged += (object sender,EventArgs e) => { OnTextAlignChanged(e); };
            this._MaskedTextBox.MaskInputRejected += (object sender, MaskInputRejectedEventArgs e) => { OnMaskInputRejected(e); };
            this._MaskedTextBox.TypeValidationCompleted += (object sender, TypeValidationEventArgs e) => { OnTypeValidationCompleted(e); };
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            // The inner box is updated before base raises ReadOnlyChanged. Handlers then already
            // find the inner box in its new state.
            _MaskedTextBox.ReadOnly = this.ReadOnly;

            base.OnReadOnlyChanged(e);
        }

        #endregion

        #region -- ISupportsValidation Member ------------------
        /// <summary>
        /// Gets or sets <see cref="ErrorInfo"/> for the control.
        /// </summary>
        /// <returns>
        /// <see cref="ErrorInfo"/> for the control
        /// </returns>
        ErrorInfo ISupportsValidation.ErrorInfo
        {
            // The error state is held by the inner box, not by the host.
            get { return _MaskedTextBox.ErrorInfo; }
            set { _MaskedTextBox.ErrorInfo = value; }
        }

        /// <summary>
        /// Get the value to validate.
        /// </summary>
        /// <returns>
        /// Value to validate
        /// </returns>
        object ISupportsValidation.GetValue()
        {
            // Delegates to a virtual method so subclasses can hand the validator a converted value
            // instead of the raw text.
            return GetValidationValue();
        }

        /// <summary>
        /// This method can be overridden to return the value to validate.
        /// </summary>
        /// <returns>
        /// Value.
        /// </returns>
        protected virtual object GetValidationValue()
        {
             // Returns Text as shaped by TextMaskFormat, so literals are part of the value by
             // default.
             return _MaskedTextBox.Text;
        }
        #endregion
        
        #region -- Event virtuell triggers   ----------------------------------------
        /// <summary>
        /// Protected virtual so subclasses can act before or instead of raising. The null check
        /// skips raising when nobody is subscribed.
        /// </summary>
        protected virtual void OnAcceptsTabChanged(EventArgs e)
        {
            if (this.AcceptsTabChanged != null)
            {
                this.AcceptsTabChanged(this, e);
            }
        }
        protected virtual void OnMultilineChanged(EventArgs e)
        {
            if (this.MultilineChanged != null)
            {
                this.MultilineChanged(this, e);
            }
        }
        protected virtual void OnIsOverwriteModeChanged(EventArgs e)
        {
            if (this.IsOverwriteModeChanged != null)
            {
                this.IsOverwriteModeChanged(this, e);
            }
        }
        protected virtual void OnMaskChanged(EventArgs e)
        {
            if (this.MaskChanged != null)
            {
                this.MaskChanged(this, e);
            }
        }
        protected virtual void OnMaskInputRejected(MaskInputRejectedEventArgs e)
        {
            if (this.MaskInputRejected != null)
            {
                this.MaskInputRejected(this, e);
            }
        }
        protected virtual void OnTextAlignChanged(EventArgs e)
        {
            if (this.TextAlignChanged != null)
            {
                this.TextAlignChanged(this, e);
            }
        }
        protected virtual void OnTypeValidationCompleted(TypeValidationEventArgs e)
        {
            if (this.TypeValidationCompleted != null)
            {
                this.TypeValidationCompleted(this, e);
            }
        }
        #endregion
    }
}

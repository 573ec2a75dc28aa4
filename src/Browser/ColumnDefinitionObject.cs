namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinMaskedEdit;

    ///<summary>
    ///Definiert die Darstellung einer Spalte.
    ///</summary>
    [Serializable]
    [XmlRoot(ElementName = "CDO", Namespace = "")]
    public class ColumnDefinitionObject : INotifyPropertyChanged
    {
        ///<summary>
        ///Gibt die Liste der zur Instanz verfügbaren, non-public Felder zurück.
        ///</summary>
        private static Dictionary<string, FieldInfo> _Fields;

        ///<summary>
        ///Liste der definierten Summen.
        ///</summary>
        private IList<Basis.Windows.Forms.Browser.Summary> _Summaries;

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte verborgen dargestellt wird, oder setzt diesen.
        ///</summary>
        private bool _Hidden;

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob das explizit aktivieren hervorgehobener Filter möglich ist, oder setzt den Wert.
        ///</summary>
        private bool _FilterLock;

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte freigegeben ist, oder setzt diesen.
        ///</summary>
        private bool _Editable;

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte mit einem Sort-Button versehen, oder setzt diesen.
        ///</summary>
        private bool _Sortable;
        
        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte angezeigt wird, oder setzt diesen.
        ///</summary>
        private bool _Visible;

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte fixiert wird, oder setzt diesen.
        ///</summary>
        private bool _Fix;

        ///<summary>
        ///Ruft einen Wert für die Ausrichtung der Menge der definierten Spaltenwerte ab, oder setzt diesen.
        ///</summary>
        private HorizontalAlignment _Alignment = HorizontalAlignment.Left;
        
        ///<summary>
        ///Ruft einen Wert ab, der angibt, welche Breite die Spalte einnimmt, oder setzt Wert.
        ///</summary>
        private int _Width;

        ///<summary>
        ///Ruft einen Wert ab, der angibt, an welche Position die Spalte im Browse gesetzt wird.
        ///</summary>
        private int _DisplayIndex;

        ///<summary>
        ///Ruft den Index der Spalte ab, nach dem die Daten im Browse sortiert werden, oder setzt diesen.
        ///</summary>
        private int _SortIndex;

        ///<summary>
        ///Ruft die Richtung der Sortierung ab, nach der der Index sortiert wird, oder setzt diese.
        ///</summary>
        private SortOrder _SortOrder;

        ///<summary>
        ///Ruft den Anzeige-Formatter ab, oder setzt diesen.
        ///</summary>
        private string _Format;

        //<summary>
        //Ruft den Filter der Spalte ab, oder setzt diesen.
        //</summary>
        private string _Filter;

        //<summary>
        //Ruft den Bezeichner der Spalte ab, oder setzt diesen.
        //</summary>
        private string _Key;

        ///<summary>
        ///Ruft den Namen der Spalte ab, oder setzt diesen.
        ///</summary>
        private string _Text;

        ///<summary>
        /// Ruft den Eingabe-Maske der Spalte ab, oder setzt diesen.
        ///</summary>
        private string _Mask;

        ///<summary>
        ///Ruft den Typen der Spalte ab, oder setzt diesen.
        ///</summary>
        private string _Type;

        ///<summary>
        /// Ruft Wert ab, welche Art Aktion beim Klicken ausgeführt wird.
        ///</summary>
        private CellClickAction? _ClickAction;

        ///<summary>
        /// Ruft den Wert ab, der angibt, ob die Spalte gruppiert werden kann oder nicht.
        ///</summary>
        private bool _Grouping;

        ///<summary>
        /// Ruft den Wert ab, der angibt, ob die Spalte mehrzeilig dargestellt wird oder nicht.
        ///</summary>
        private bool _Multiline;

        ///<summary>
        /// Ruft den Wert ab, der angibt, welcher Tooltip verwendet werden soll.
        ///</summary>
        private string _ToolTipText;

        ///<summary>
        /// Ruft den Wert ab, welches Bild als Überschrift in den Kopf gesetzt wird.
        ///</summary>
        private object _HeaderImage;

        ///<summary>
        /// Ruft die vertikale Ausrichtung ab, oder setzt diese.
        ///</summary>
        private VAlignment _AlignmentVertical;

        ///<summary>
        /// Ruft die verfügbaren, non-public Instanz-Felder ab.
        ///</summary>
        [XmlIgnore]
        internal static Dictionary<string, FieldInfo> Fields
        {
            // Built on first access and then cached for the type. Keys are field names without the
            // leading underscore.
            get
            {
                if (_Fields == null)
                {
                    // Collects every non-public instance field, not only the underscored ones. The
                    // hidden backing fields of the auto-properties Extension and ColumnTypeDealer
                    // are included under their generated names, and Copy and Merge iterate this
                    // whole set. The PropertyChanged subscribers and the owning ColumnList belong
                    // to the instance and are left out.
                    FieldInfo[] fields = typeof(ColumnDefinitionObject).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    if (fields != null)
                    {
                        _Fields = new Dictionary<string, FieldInfo>(fields.Length);
                        foreach (FieldInfo fieldInfo in fields)
                        {
                            if (fieldInfo.FieldType == typeof(PropertyChangedEventHandler) || fieldInfo.FieldType == typeof(ColumnDefinitionList))
                            {
                                continue;
                            }

                            string name = fieldInfo.Name;
                            if (name.StartsWith("_"))
                            {
                                // Only the first underscore is removed: "_Width" becomes the key
                                // "Width", the name ChangeProperty looks up after stripping
                                // "set_".
                                name = name.Remove(0, "_".Length);
                            }

                            _Fields.Add(name, fieldInfo);
                        }
                    }
                }

                return _Fields;
            }
        }

        #region Serialization essential members

        ///<summary>
        ///Ruft die Standard-Ausrichtung ab, oder setzt diese.
        ///</summary>
        [XmlElement(ElementName = "Align")]
        public HorizontalAlignment Alignment
        {
            // Only properties without XmlIgnore are written: Align and Pos here, plus Filter, Fix,
            // Grouping, Multiline, Visible, Width, SortPos, Sort and the attributes Key and Text.
            get { return this._Alignment; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft die aktuelle Anzeige-Reihenfolge der Spalte ab, oder setzt diese.
        ///</summary>
        [XmlElement(ElementName = "Pos")]
        public int DisplayIndex
        {
            get { return this._DisplayIndex; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }
        #endregion

        #region Not serialized property

        ///<summary>
        /// Ruft die vertikale Ausrichtung ab, oder setzt diese.
        ///</summary>
        [XmlIgnore]
        public VAlignment AlignmentVertical
        {
            get { return this._AlignmentVertical; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte freigegeben ist, oder setzt diesen.
        ///</summary>
        [XmlIgnore]
        public bool Editable
        {
            get { return this._Editable; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        /// Ruft Wert ab, welche Art Aktion beim Klicken ausgeführt wird.
        ///</summary>
        [XmlIgnore]
        internal CellClickAction? ClickAction
        {
            get { return this._ClickAction; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        /// Ruft den Informations-Container für den Dropdown-Editor ab, oder setzt diesen.
        ///</summary>
        [XmlIgnore]
        public ColumnExtension Extension { get; set; }

        //<summary>
        //Ruft den Typ-Behandler der Spalte ab.
        //</summary>
        [XmlIgnore]
        internal IColumnTypeDealer ColumnTypeDealer { get; private set; }

        //<summary>
        //Ruft den Filter der Spalte ab, oder setzt diesen.
        //</summary>
        public string Filter
        {
            get { return this._Filter; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob das explizit aktivieren hervorgehobener Filter möglich ist, oder setzt den Wert.
        ///</summary>
        [XmlIgnore]
        public bool FilterLock
        {
            get { return this._FilterLock; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte fixiert wird, oder setzt diesen.
        ///</summary>
        ///<remarks>Die Variable Fix ist für die Browser-Setup-Definition reserviert.</remarks>
        public bool Fix
        {
            get { return this._Fix; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft den Anzeige-Formatter ab, oder setzt diesen.
        ///</summary>
        [XmlIgnore]
        public string Format
        {
            get { return this._Format; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte verborgen dargestellt wird, oder setzt diesen.
        ///</summary>
        [XmlIgnore]
        public bool Hidden
        {
            get { return this._Hidden; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        //<summary>
        //Ruft den Bezeichner der Spalte ab, oder setzt diesen.
        //</summary>
        [XmlAttribute]
        public string Key
        {
            get { return this._Key; }
            set
            {
                this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value);
                // Runs after the value is stored, and also when a definition is read from XML,
                // since deserialization calls this setter. Keys beginning with "id" or "i_" in any
                // case, e.g. "ID_Customer" or "I_Flag", force Hidden to true, and nothing resets
                // Hidden when the key changes later. A null key throws here, because ToLower is
                // called on it.
                if (this.Key.ToLower().StartsWith("id") || this.Key.ToLower().StartsWith("i_"))
                {
                    this.Hidden = true;
                }
            }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte mit einem Sort-Button versehen, oder setzt diesen.
        ///</summary>
        [XmlIgnore]
        public bool Sortable
        {
            get { return this._Sortable; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }
        
        ///<summary>
        ///Ruft den Index der Spalte ab, nach dem die Daten im Browse sortiert werden, oder setzt diesen.
        ///</summary>
        ///<remarks>Die Variable SortIndex ist für die Browser-Setup-Definition reserviert.</remarks>
        [XmlElement(ElementName = "SortPos")]
        public int SortIndex
        {
            get { return this._SortIndex; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft die Richtung der Sortierung ab, nach der der Index sortiert wird, oder setzt diese.
        ///</summary>
        ///<remarks>Die Variable SortOrder ist für die Browser-Setup-Definition reserviert.</remarks>
        [XmlElement(ElementName = "Sort")]
        public SortOrder SortOrder
        {
            get { return this._SortOrder; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft die Liste der definierten Summen ab, oder setzt diese.
        ///</summary>
        [XmlIgnore]
        public IList<Summary> Summaries
        {
            get { return this._Summaries; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        /// <summary>
        /// Ruft den Wert ab, der angibt, ob die Spalte gruppiert werden kann oder nicht.
        /// </summary>
        public bool Grouping
        {
            get { return this._Grouping; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        //<summary>
        //Ruft den Namen der Spalte ab, oder setzt diesen.
        //</summary>
        [XmlAttribute]
        public string Text
        {
            get { return this._Text; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        //<summary>
        //Ruft den Typen der Spalte ab, oder setzt diesen.
        //</summary>
        //<remarks>Die Typisierung solle nur in begründeten Fällen genutzt werden.</remarks>
        [XmlIgnore]
        public string Type
        {
            get { return this._Type; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, ob die Spalte angezeigt wird, oder setzt diesen.
        ///</summary>
        public bool Visible
        {
            get { return this._Visible; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        ///<summary>
        ///Ruft einen Wert ab, der angibt, welche Breite die Spalte einnimmt, oder setzt Wert.
        ///</summary>
        ///<remarks>Die Variable Width ist für die Browser-Setup-Definition reserviert.</remarks>
        public int Width
        {
            get { return this._Width; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        /// <summary>
        /// Ruft den Eingabe-Maske der Spalte ab, oder setzt diesen.
        /// </summary>
        [XmlIgnore]
        public string Mask
        {
            get { return this._Mask; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        /// <summary>
        /// Ruft den Wert ab, der angibt, ob die Spalte mehrzeilig dargestellt wird oder nicht.
        /// </summary>
        public bool Multiline
        {
            get { return this._Multiline; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        /// <summary>
        /// Ruft den Wert ab, der angibt, welcher Tooltip verwendet werden soll.
        /// </summary>
        [XmlIgnore]
        public string ToolTipText
        {
            get { return this._ToolTipText; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }

        /// <summary>
        /// Ruft den Wert ab, welches Bild als Überschrift in den Kopf gesetzt wird.
        /// </summary>
        [XmlIgnore]
        public object HeaderImage
        {
            get { return this._HeaderImage; }
            set { this.ChangeProperty(MethodBase.GetCurrentMethod().Name, value); }
        }
        #endregion

        [XmlIgnore]
        internal ColumnDefinitionList ColumnList { get; set; }

        ///<summary>
        ///Basiskonstrukor.
        ///</summary>
        public ColumnDefinitionObject(string key) : this()
        {
            // this() runs first, so the Key rule can still switch Hidden on after the defaults.
            this.Key = key;
        }

        ///<summary>
        ///Konstruktor.
        ///</summary>
        public ColumnDefinitionObject()
        {
            // XmlSerializer also uses the parameterless constructor, so these are the values for
            // properties missing in the XML. Editable = false raises nothing because the field is
            // already false.
            this.Visible = true;
            this.Width = 100;
            this.Editable = false;
            this.Sortable = true;
        }

        ///<summary>
        ///Implementierung des Beobachters.
        ///</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //<summary>
        //Ruft eine Kopie der Definition ab.
        //</summary>
        public ColumnDefinitionObject Copy()
        {
            ColumnDefinitionObject result = new ColumnDefinitionObject();
            // Fields are assigned directly, so the copy raises no PropertyChanged and skips the
            // Key rule that hides id columns. Reference values (the Summaries list, HeaderImage,
            // Extension) are shared with this instance, not cloned. The copy starts without
            // PropertyChanged subscribers and without a ColumnList.
            foreach (KeyValuePair<string, FieldInfo> fieldInfo in Fields)
            {
                fieldInfo.Value.SetValue(result, fieldInfo.Value.GetValue(this));
            }

            return result;
        }

        //<summary>
        //Führt die Properties in eine bestehende Definition (this) zusammen.
        //</summary>
        //<param name="source">Quell-Datensatz.</param>
        public void Merge(ColumnDefinitionObject source)
        {
            // Every field of source overwrites this one, nulls and defaults included, so unset
            // values in source are not skipped. No PropertyChanged is raised, and this instance
            // keeps its own subscribers and ColumnList.
            foreach (KeyValuePair<string, FieldInfo> fieldInfo in Fields)
            {
                fieldInfo.Value.SetValue(this, fieldInfo.Value.GetValue(source));
            }
        }

        ///<summary>
        ///Setzt den Wert des zur Property gehörenden Feldes und löst bei einer Änderung das PropertyChanged-Ereignis aus.
        ///</summary>
        ///<param name="property">Name der Property bzw. ihres Setters.</param>
        ///<param name="value">Neuer Wert.</param>
        private void ChangeProperty(string property, object value)
        {
            // Inside a setter MethodBase.GetCurrentMethod().Name yields "set_Width" and so on; the
            // prefix is cut so the name matches a key in Fields, which holds field names without
            // the leading underscore. Each property therefore needs a backing field named "_" plus
            // its exact property name, or the lookup throws KeyNotFoundException. Renaming only
            // one side breaks the setter.
            if (property.StartsWith("set_"))
            {
                property = property.Remove(0, "set_".Length);
            }

            object currentValue = Fields[property].GetValue(this);
            // Equal values are not written and raise no PropertyChanged. Value types compare by
            // their boxed Equals, so setting Width to its current 100 is silent. A Summaries list
            // changed in place without calling the setter raises nothing.
            if (value == null ? currentValue == null : value.Equals(currentValue))
            {
                return;
            }

            Fields[property].SetValue(this, value);
            this.OnPropertyChanged(property);
        }

        ///<summary>
        ///Löst das PropertyChanged-Ereignis aus.
        ///</summary>
        ///<param name="propertyName">Name der veränderten Property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        ///<summary>
        ///Ruft den Namen der Spalte ab.
        ///</summary>
        public override string ToString()
        {
            return this.Text;
        }

        /// <summary>
        /// Chooses the type dealer for the column's data type and resets alignment, format and
        /// filter lock to its defaults. Types not listed get ColumnTypeDealerUnknown.
        /// </summary>
        internal void PresetFromType(Type columnType)
        {
            Type checkType = columnType;
            // Nullable types are unwrapped so that, e.g., int? gets the same dealer as int.
            if (columnType.IsGenericType && columnType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                checkType = new NullableConverter(columnType).UnderlyingType;
            }

            if (checkType == typeof(bool))
            {
                ColumnTypeDealer = new ColumnTypeDealerBoolean(this);
            }
            else if (checkType == typeof(decimal))
            {
                ColumnTypeDealer = new ColumnTypeDealerCurrency(this);
            }
            else if (checkType == typeof(System.DateTime))
            {
                ColumnTypeDealer = new ColumnTypeDealerDate(this);
            }
            else if (checkType == typeof(double))
            {
                ColumnTypeDealer = new ColumnTypeDealerDouble(this);
            }
            else if (checkType == typeof(int))
            {
                ColumnTypeDealer = new ColumnTypeDealerInteger(this);
            }
            else if (checkType == typeof(string))
            {
                ColumnTypeDealer = new ColumnTypeDealerString(this);
            }
            else
            {
                ColumnTypeDealer = new ColumnTypeDealerUnknown(this);
            }

            // Type keeps the full name of the declared type, so for bool? it is the Nullable type
            // name, not the name of bool. SetStyle then treats such a column as non-bool and shows
            // FormattedText.
            this.Type = columnType.FullName;
            // These defaults read ColumnTypeDealer, so they must follow the selection above. They
            // overwrite any alignment, format or filter lock set earlier.
            this.Alignment = this.ColumnTypeDealer.DefaultAlignment;
            this.AlignmentVertical = VAlignment.Default;
            this.Format = this.ColumnTypeDealer.DefaultFormat;
            this.FilterLock = !ColumnTypeDealer.AllowFilter;
        }

        /// <summary>
        /// Pushes the definition onto a grid column. Summaries are added to the band on every call.
        /// </summary>
        internal void SetStyle(UltraGridColumn gridColumn)
        {
            gridColumn.CellActivation = Editable ? Activation.AllowEdit : Activation.Disabled;
            // typeof(bool).FullName is the name PresetFromType stores for a plain bool column.
            gridColumn.CellDisplayStyle = Type != typeof(bool).FullName ? CellDisplayStyle.FormattedText : CellDisplayStyle.Default;
            
            // only set visible when not in group-phase, because then hidden columns are not visible at all.
            if(!gridColumn.IsChaptered)
            {
                // Equivalent to Hidden || !Visible: the column is hidden when either flag asks for
                // it.
                gridColumn.Hidden = Hidden || !Hidden && !Visible;
            }

            gridColumn.Width = Width;
            gridColumn.Format = Format;
            gridColumn.MaskDisplayMode = MaskMode.Raw;
            gridColumn.MaskDataMode = MaskMode.Raw;
            gridColumn.MaskClipMode = MaskMode.Raw;
            gridColumn.MaskInput = Mask;
            gridColumn.Header.VisiblePosition = DisplayIndex;
            gridColumn.Header.Fixed = Fix;
            gridColumn.Header.Caption = Text;
            gridColumn.Header.ToolTipText = ToolTipText;
            if(HeaderImage != null)
            {
                gridColumn.Header.Appearance.Image = HeaderImage;
                // With an image the caption is cleared; GetStyle then keeps Text as it is.
                gridColumn.Header.Caption = "";
            }

            // FilterLock only switches row filtering off; otherwise the grid's default applies.
            gridColumn.AllowRowFiltering = FilterLock ? DefaultableBoolean.False : DefaultableBoolean.Default;
            gridColumn.CellAppearance.TextTrimming = TextTrimming.EllipsisWordWithLineLimit;
            gridColumn.CellMultiLine = this.Multiline ? DefaultableBoolean.True : DefaultableBoolean.False;
            switch (Alignment)
            {
                // Values other than Center and Right fall back to Left.
                default:
                case HorizontalAlignment.Left:
                    gridColumn.CellAppearance.ImageHAlign = gridColumn.CellAppearance.TextHAlign = HAlign.Left;

                    break;
                case HorizontalAlignment.Center:
                    gridColumn.CellAppearance.ImageHAlign = gridColumn.CellAppearance.TextHAlign = HAlign.Center;
                    break;
                case HorizontalAlignment.Right:
                    gridColumn.CellAppearance.ImageHAlign = gridColumn.CellAppearance.TextHAlign = HAlign.Right;
                    break;
            }

            switch (AlignmentVertical)
            {
                default:
                    gridColumn.CellAppearance.ImageVAlign = gridColumn.CellAppearance.TextVAlign = VAlign.Default;
                    break;
                case VAlignment.Bottom:
                    gridColumn.CellAppearance.ImageVAlign = gridColumn.CellAppearance.TextVAlign = VAlign.Bottom;
                    break;
                case VAlignment.Top:
                    gridColumn.CellAppearance.ImageVAlign = gridColumn.CellAppearance.TextVAlign = VAlign.Top;
                    break;
                case VAlignment.Middle:
                    gridColumn.CellAppearance.ImageVAlign = gridColumn.CellAppearance.TextVAlign = VAlign.Middle;
                    break;
            }

            // Header alignment mirrors the cell alignment, so these lines must follow both
            // switches.
            gridColumn.Header.Appearance.TextHAlign = gridColumn.CellAppearance.TextHAlign;
            gridColumn.Header.Appearance.ImageHAlign = gridColumn.CellAppearance.ImageHAlign;
            gridColumn.Header.Appearance.TextVAlign = gridColumn.CellAppearance.TextVAlign;
            gridColumn.Header.Appearance.ImageVAlign = gridColumn.CellAppearance.ImageVAlign;

            if (Extension != null)
            {
                if (Extension is ColumnDropDownExtension)
                {
                    ((ColumnDropDownExtension)Extension).Column = gridColumn;
                    // A dropdown column keeps the default display style, overriding the
                    // FormattedText chosen above.
                    gridColumn.CellDisplayStyle = CellDisplayStyle.Default;
                }
            }

            // Editable columns enter edit mode on click and others select the row; an explicit
            // ClickAction overrides both.
            gridColumn.CellClickAction = gridColumn.CellActivation == Activation.AllowEdit ? CellClickAction.Edit : CellClickAction.RowSelect;
            if (this.ClickAction != null)
            {
                gridColumn.CellClickAction = this.ClickAction.Value;
            }

            if ( Summaries != null )
            {
                foreach ( Summary summary in Summaries )
                {
                    if ( summary.Type == SummaryTypes.Custom )
                    {
                        gridColumn.Band.Summaries.Add( SummaryType.Custom, (ICustomSummaryCalculator)new SummaryWrapper( summary ), gridColumn, SummaryPosition.UseSummaryPositionColumn, gridColumn ).DisplayFormat = summary.DisplayFormat;
                    }
                    else
                    {
                        // Non-custom summaries are added only when the type dealer lists them as
                        // supported; others are dropped without notice. ColumnTypeDealer is set
                        // only by PresetFromType, so that must run before SetStyle for columns
                        // with such summaries.
                        foreach ( Basis.Windows.Forms.Browser.SummaryTypes supportedSummary in this.ColumnTypeDealer.SupportedSummaries )
                        {
                            if ( summary.Type == supportedSummary && summary.Type != SummaryTypes.Custom )
                            {
                                gridColumn.Band.Summaries.Add( WrapSummaryType( summary.Type ), gridColumn, SummaryPosition.UseSummaryPositionColumn ).DisplayFormat = summary.DisplayFormat;
                            }
                        }

                        // The footer caption belongs to the band, so every column with a
                        // non-custom summary writes the same shared value. [GROUPBYROWVALUE] is a
                        // placeholder the grid fills with the group's value.
                        gridColumn.Band.SummaryFooterCaption = "Summe für [GROUPBYROWVALUE]";
                        
                    }
                }
            }
        }

        private static SummaryType WrapSummaryType(SummaryTypes type)
        {
            switch (type)
            {
                case SummaryTypes.Sum: 
                    return SummaryType.Sum;

                case SummaryTypes.Average:
                    return SummaryType.Average;

                case SummaryTypes.Minimum:
                    return SummaryType.Minimum;

                case SummaryTypes.Maximum:
                    return SummaryType.Maximum;

                // Types without a grid counterpart, Custom among them, map to Average. SetStyle
                // never passes Custom here.
                default:
                    return SummaryType.Average;
            }
        }
       
        internal void GetStyle(UltraGridColumn gridColumn)
        {
            // Only the layout is read back; Hidden, Editable, Mask, Filter, FilterLock and
            // Summaries keep their values, and so does Text while the header shows an image.
            // Visible takes the grid's hidden state, which may stem from Hidden. Each changed
            // value raises PropertyChanged.
            this.Visible = !gridColumn.Hidden;
            this.Width = gridColumn.Width;
            this.Format = gridColumn.Format;
            this.DisplayIndex = gridColumn.Header.VisiblePosition;
            this.Fix = gridColumn.Header.Fixed;
            if (gridColumn.Header.Appearance.Image == null)
            {
                this.Text = gridColumn.Header.Caption;
            }

            this.Multiline = gridColumn.CellMultiLine == DefaultableBoolean.True;
            this.Grouping = gridColumn.IsGroupByColumn;
            this.ToolTipText = gridColumn.Header.ToolTipText;
            HeaderImage = gridColumn.Header.Appearance.Image;
            switch (gridColumn.CellAppearance.TextHAlign)
            {
                case HAlign.Center:
                    this.Alignment = HorizontalAlignment.Center;
                    break;

                case HAlign.Right:
                    this.Alignment = HorizontalAlignment.Right;
                    break;

                // HAlign.Default and any other value read back as Left.
                default:
                case HAlign.Left:
                    this.Alignment = HorizontalAlignment.Left;
                    break;
            }

            switch (gridColumn.CellAppearance.TextVAlign)
            {
                case VAlign.Bottom:
                    this.AlignmentVertical = VAlignment.Bottom;
                    break;

                case VAlign.Middle:
                    this.AlignmentVertical = VAlignment.Middle;
                    break;

                case VAlign.Top:
                    this.AlignmentVertical = VAlignment.Top;
                    break;

                default:
                    this.AlignmentVertical = VAlignment.Default;
                    break;
            }
        }
   }
}

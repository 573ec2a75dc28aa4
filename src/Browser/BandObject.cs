/*
 * Holds one band's settings: the source's column definitions, a working copy made on demand that
 * is the only column list written to XML, and display flags kept out of XML.
 */
namespace Basis.Windows.Forms.Browser
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// One band of a view: the source's column definitions and the view's working copy of them.
    /// </summary>
    public class BandObject
    {
        private ColumnDefinitionList _Columns;

        public BandObject()
        {
            // Headers and filter row are shown by default; the template add row stays off.
            ShowColumnHeaders = true;
            ShowFilterRow = true;
            AppearanceRules = new List<IAppearanceRule>();
        }

        [XmlAttribute]
        public string Key { get; set; }

        public string Name => Key;

        /// <summary>
        /// The view's columns; made on first use as a copy of <see cref="OriginalColumns"/>.
        /// </summary>
        [XmlElement(ElementName = "CDO")]
        public ColumnDefinitionList Columns
        {
            // Reading this before OriginalColumns is assigned leaves an empty list here, and a
            // later assignment does not refill it.
            get { return _Columns ?? (_Columns = OriginalColumns != null ? OriginalColumns.Copy() : new ColumnDefinitionList()); }
            set { _Columns = value; }
        }

        [XmlIgnore]
        public ColumnDefinitionList OriginalColumns { get; set; }

        [XmlIgnore]
        public List<IAppearanceRule> AppearanceRules { get; set; }

        [XmlIgnore]
        public bool ShowColumnHeaders { get; set; }

        [XmlIgnore]
        public bool ShowFilterRow { get; set; }

        [XmlIgnore]
        public bool ShowTemplateAddRow { get; set; }

        internal BandObject Copy()
        {
            // The columns are copied, but OriginalColumns and, through TakeSettings, the
            // AppearanceRules list are the same objects in both bands.
            var result = new BandObject { Key = Key, Columns = Columns.Copy(), OriginalColumns = OriginalColumns };
            result.TakeSettings(this);
            return result;
        }

        internal void TakeSettings(BandObject source)
        {
            AppearanceRules = source.AppearanceRules;
            ShowColumnHeaders = source.ShowColumnHeaders;
            ShowFilterRow = source.ShowFilterRow;
            ShowTemplateAddRow = source.ShowTemplateAddRow;
        }
    }
}

/*
 * Holds one saved grid view: its bands plus metadata such as name, owner, identity and audit
 * stamps. Only PersistFilters and the bands go into XML, with root VO and bands as BO. Reading
 * Configuration turns the view's layout into a string for storage. Setting it merges a stored
 * layout into this instance and leaves the metadata as it was. ViewType derives public or employee
 * ownership from EmployeeId, and Fields maps this class's non-public instance fields by name.
 */
namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;

    [Serializable, XmlRoot(ElementName="VO", Namespace="")]
    public class ViewObject
    {
        /// <summary>
        /// Built on the first read of Fields and shared by all instances.
        /// </summary>
        private static Dictionary<string, FieldInfo> _Fields;

        public ViewObject()
        {
            // Bands starts empty so the Configuration setter always has a list to merge into.
            this.CreatedOn = DateTime.Now;
            this.Bands = new BandObjectList();
        }

        public ViewObject Copy()
        {
            // Copies the bands through Bands.Copy and every metadata property, Identity included.
            // Configuration needs no copy because it is computed from these values.
            return new ViewObject { 
                Bands = this.Bands.Copy(),
                Key = this.Key,
                Name = this.Name,
                PersistFilters = this.PersistFilters,
                Created = this.Created,
                CreatedOn = this.CreatedOn,
                EmployeeId = this.EmployeeId,
                Identity = this.Identity,
                Updated = this.Updated,
                UpdatedOn = this.UpdatedOn
            };
        }

        [Browsable(false), XmlElement(ElementName="BO")]
        public BandObjectList Bands { get; set; }

        /// <summary>
        /// XmlIgnore takes precedence over XmlAttribute, so Key is never written to or read from
        /// XML. The same holds for Name.
        /// </summary>
        [XmlIgnore, XmlAttribute, Browsable(false)]
        public string Key { get; set; }

        [XmlIgnore, XmlAttribute]
        public string Name { get; internal set; }

        [Browsable(false), XmlAttribute, EditorBrowsable(EditorBrowsableState.Never)]
        public bool PersistFilters { get; set; }

        [XmlIgnore]
        public ViewTypes ViewType
        {
            get
            {
                // A null owner means a public view; for example, a row with NULL in the owner
                // column loads as Public.
                if (!this.EmployeeId.HasValue)
                {
                    return ViewTypes.Public;
                }
                return ViewTypes.Employee;
            }
        }

        [XmlIgnore]
        internal string Configuration
        {
            get
            {
                using (StringWriter writer = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ViewObject));
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                    {
                        if (xmlWriter != null)
                        {
                            serializer.Serialize(xmlWriter, this);
                        }
                    }
                    // The XmlWriter is disposed before the string is read, so all of its output
                    // has been flushed.
                    return writer.ToString();
                }
            }
            set
            {
                // A null value throws from StringReader before the try. Malformed XML, by
                // contrast, is caught and ignored, leaving the view unchanged.
                using (StringReader reader = new StringReader(value))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ViewObject));
                    using (XmlReader xmlReader = XmlReader.Create(reader))
                    {
                        try
                        {
                            ViewObject view = serializer.Deserialize(xmlReader) as ViewObject;
                            if (view != null)
                            {
                                // Only PersistFilters and the bands are taken from the parsed
                                // view. Name, key, owner, identity and stamps keep their current
                                // values.
                                this.PersistFilters = view.PersistFilters;
                                this.Bands.Merge(view.Bands);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        [XmlIgnore]
        internal int Created { get; set; }

        [XmlIgnore]
        internal System.DateTime CreatedOn { get; set; }

        [XmlIgnore]
        internal int? EmployeeId { get; set; }

        [XmlIgnore]
        internal static Dictionary<string, FieldInfo> Fields
        {
            get
            {
                if (_Fields == null)
                {
                    // The Instance flag excludes static fields, so _Fields itself is not in the
                    // map.
                    FieldInfo[] fieldInfos = typeof(ViewObject).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    if (fieldInfos != null)
                    {
                        _Fields = new Dictionary<string, FieldInfo>(fieldInfos.Length);
                        foreach (FieldInfo info in fieldInfos)
                        {
                            string key = info.Name;
                            // A leading underscore is removed, so a field named "_Name" is keyed
                            // "Name". Two fields that map to the same key make Add throw.
                            if (key.StartsWith("_"))
                            {
                                key = key.Remove(0, "_".Length);
                            }
                            _Fields.Add(key, info);
                        }
                    }
                }
                return _Fields;
            }
        }

        [XmlIgnore]
        internal int? Identity { get; set; }

        [XmlIgnore]
        internal int Updated { get; set; }

        [XmlIgnore]
        internal System.DateTime UpdatedOn { get; set; }
    }
}

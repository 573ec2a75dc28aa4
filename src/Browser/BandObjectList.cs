namespace Basis.Windows.Forms.Browser
{
    using System.Linq;
    using System.Reflection;
    using System.Xml.Serialization;
    using Basis.Windows.Forms.Utilities;

    /// <summary>
    /// The bands of a view, keyed by band key.
    /// </summary>
    public class BandObjectList : NamedList<BandObject>
    {
        protected override string GetByNameKey(BandObject item) => item.Key;

        /// <summary>
        /// Deep copy of bands and columns; the original columns and appearance rules are shared.
        /// </summary>
        internal BandObjectList Copy()
        {
            var result = new BandObjectList();
            foreach (var band in this)
            {
                result.Add(band.Copy());
            }
            return result;
        }

        /// <summary>
        /// Merges the bands and columns of source into this list; unknown ones are added as copies.
        /// </summary>
        internal void Merge(BandObjectList source)
        {
            foreach (var band in source)
            {
                var target = this[band.Key];
                if (target == null)
                {
                    Add(band.Copy());
                    continue;
                }

                foreach (var column in band.Columns)
                {
                    if (target.Columns.ContainsKey(column.Key))
                    {
                        target.Columns[column.Key].Merge(column);
                    }
                    else
                    {
                        target.Columns.Add(column.Copy());
                    }
                }
                target.TakeSettings(band);
            }
        }

        /// <summary>
        /// Brings a stored view in line with the live source: bands and columns the source no
        /// longer has are dropped, new ones added, and what the XML does not hold is taken from
        /// the source's definitions.
        /// </summary>
        internal void Update(BandObjectList originals)
        {
            foreach (var band in this.Where(b => !originals.Contains(b.Key)).ToList())
            {
                Remove(band);
            }

            foreach (var original in originals)
            {
                var band = this[original.Key];
                if (band == null)
                {
                    Add(original.Copy());
                    continue;
                }

                band.OriginalColumns = original.OriginalColumns;
                band.TakeSettings(original);
                foreach (var column in band.Columns.Where(c => !original.Columns.ContainsKey(c.Key)).ToList())
                {
                    band.Columns.Remove(column);
                }

                foreach (var source in original.Columns)
                {
                    var column = band.Columns[source.Key];
                    if (column == null)
                    {
                        band.Columns.Add(source.Copy());
                        continue;
                    }

                    // Fields behind [XmlIgnore] properties are not in the XML: take them from the source.
                    foreach (var field in ColumnDefinitionObject.Fields)
                    {
                        var property = typeof(ColumnDefinitionObject).GetProperty(field.Key.Trim('<').Split('>')[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (property != null && property.IsDefined(typeof(XmlIgnoreAttribute), false))
                        {
                            field.Value.SetValue(column, field.Value.GetValue(source));
                        }
                    }
                }
            }
        }
    }
}

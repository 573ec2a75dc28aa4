using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Basis.Windows.Forms.GroupBox
{
    /// <summary>
    /// Lets the designer write a GroupPanel as a call to its parameterless constructor followed by
    /// its property assignments.
    /// </summary>
    internal class GroupPanelConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(InstanceDescriptor))
                return base.ConvertTo(context, culture, value, destinationType);
            return new InstanceDescriptor(typeof(GroupPanel).GetConstructor(Type.EmptyTypes), null, false);
        }
    }

    /// <summary>
    /// Collection editor for ExpandableGroupBox.Groups.
    /// </summary>
    internal class GroupPanelCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public GroupPanelCollectionEditor() : base(typeof(GroupPanelCollection))
        {
        }
    }
}

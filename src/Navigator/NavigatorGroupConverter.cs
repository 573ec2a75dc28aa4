/*
 * Lets the designer serialize a NavigatorGroup as a call to its parameterless constructor. Other
 * target types fall back to the base converter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Basis.Windows.Forms.Navigator
{
	class NavigatorGroupConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(InstanceDescriptor))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			// No constructor arguments are passed, and isComplete false tells the serializer to
			// write the group's properties as separate assignments after construction.
			return new InstanceDescriptor(typeof(NavigatorGroup).GetConstructor(Type.EmptyTypes), null, false);
		}
	}
}

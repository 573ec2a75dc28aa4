/*
 * Lets the Windows Forms designer write validation rules into generated code. Rules are described
 * as a call to their parameterless constructor with no arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Collections;
using System.Globalization;

namespace Basis.Windows.Forms.Validation {
	/// <summary>
	/// Klasse, welche die TypeConversion des CollectionEditors fÅr die ValidationRules vornimmt
	/// </summary>
	class ValidationRuleConverter : TypeConverter {
		
		#region Eventhandler
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {

			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}
		/// <summary>
		/// The descriptor is marked incomplete (false), so the serializer still writes the rule's
		/// properties after constructing it. Other target types go to the base converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (destinationType == typeof(InstanceDescriptor)) {

				// Konstruktor raussuchen
				Type[] types = new Type[0];
				ConstructorInfo ctor = value.GetType().GetConstructor(types);
				//Erzeugen des InstanceDescribters
				return new InstanceDescriptor(ctor, types, false);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion EventHandler
	}
}

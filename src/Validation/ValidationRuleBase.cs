using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;

namespace Basis.Windows.Forms.Validation {
	/// <summary>
	/// Dies ist die Faktische Handhabung fÅr die Regelbaren Eigenschaften eines Validation-Providers
	/// Mittels Implementation dieser BasisKlasse kann man eigene Regeln des Validate-Provider abhandeln (hoffentlich ;) )
	/// </summary>
	[TypeConverter(typeof(ValidationRuleConverter))]
	public abstract class ValidationRuleBase {

		/// <summary>
		/// Beschreibung der ÅberprÅfungsregel
		/// </summary>
		public abstract string Description { get; }

		/// <summary>
		/// Name der ÅberprÅfungsregel
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Die Wichtigkeit der hinterlegten ÅberprÅfungsregel
		/// </summary>
		public abstract ErrorWeightTypes Weight { get; set; }

		/// <summary>
		/// Methode fÅr die eigentliche Validierung welche von der Validation KlasseProvider aufgefordert wird
		/// </summary>
		/// <param name="value">der zuÅberprÅfende Wert</param>
		/// <returns>ein True wenn der Wert okay ist andernfalls ein False</returns>
		public virtual bool Validate(object value) {
			// The base rule accepts every value.
			return true;
		}
		/// <summary>
		/// Copymethode fÅr das Erstellen einer neuen Instanz des Regel-Controls fÅr jedes Control
		/// </summary>
		/// <returns>die Regelinstanz</returns>
		protected internal virtual ValidationRuleBase Copy() {
			// Needs a parameterless constructor on the runtime type. Fields are copied shallowly,
			// so reference-typed fields are shared between copies. GetFields does not return
			// private fields declared in base classes, so those are not copied.
			ValidationRuleBase rule = Activator.CreateInstance(this.GetType()) as ValidationRuleBase;

			// alle Felder kopieren (Value Types)
			foreach (FieldInfo info in this.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
				info.SetValue(rule, info.GetValue(this));

			return rule;
		}
	}
}

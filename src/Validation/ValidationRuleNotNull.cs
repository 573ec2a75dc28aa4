/*
 * Flags empty required input, with a default weight of Error.
 */
namespace Basis.Windows.Forms.Validation {
	public class ValidationRuleNotNull : ValidationRuleBase {

		#region Constructors
		public ValidationRuleNotNull() {
			_weight = ErrorWeightTypes.Error;
		} 
		#endregion Constructors

		#region Methods

		public override string Name {
			get {return "Pflichteingaben"; }
		}

		public override string Description {
			get { return "Dieses Eingabefeld stellt eine Pflichteingabe dar!"; }
		}

		public override ErrorWeightTypes Weight {
			get { return _weight; }
			set {_weight = value; }
		}
		#endregion Methods

		#region Methods
		/// <summary>
		/// Null fails, and so does an empty string. Any other value passes, including a whitespace
		/// string or the number 0, since only strings are checked for emptiness.
		/// </summary>
		public override bool Validate(object value) {

			if (value == null)
				return false;

			if (value is string && string.IsNullOrEmpty(value.ToString()))
				return false;

			return true;
		}

		#endregion Methods

		#region Fields
		
		private ErrorWeightTypes _weight; 
		#endregion Fields
	}
}

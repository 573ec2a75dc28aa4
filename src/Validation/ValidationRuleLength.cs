/*
 * Fails a value whose text form is longer than MaxLength, which starts at 800, with a default
 * weight of Error.
 */
namespace Basis.Windows.Forms.Validation {
	public class ValidationRuleLength : ValidationRuleBase {
		#region Constructors

		public ValidationRuleLength() {
			_weight = ErrorWeightTypes.Error;
			_maxLength = 800;
		}
		#endregion Constructors

		#region Methods
		public override string Name {
			get { return "Maximale Eingabelänge"; }
		}
		public override string Description {
			get { return "Sie haben mehr Zeichen eingegeben als vorgesehen sind!"; }
		}
		public override ErrorWeightTypes Weight {
			get { return _weight; }
			set { _weight = value; }
		}
		public int MaxLength {
			get { return _maxLength; }
			set { _maxLength = value; }
		}
		#endregion Methods

		#region Methods
		/// <summary>
		/// Null passes. Otherwise the ToString length is compared, so a string of 801 characters
		/// fails and one of exactly 800 passes.
		/// </summary>
		public override bool Validate(object value) {

			if (value != null)
				if (value.ToString().Length > _maxLength)
					return false;

			return true;
		}

		#endregion Methods

		private ErrorWeightTypes _weight;
		private int _maxLength;
	}
}

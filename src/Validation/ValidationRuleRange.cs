/*
 * Checks that a value's numeric content lies within MinValue and MaxValue, both inclusive, which
 * default to 0 and 1000.
 */
namespace Basis.Windows.Forms.Validation {
	public class ValidationRuleRange : ValidationRuleBase {

		#region Constructors
		public ValidationRuleRange() {
			_weight = ErrorWeightTypes.Error;
			_minValue = 0;
			_maxValue = 1000;
		}
		#endregion Constructors

		#region Methods

		public override string Name {
			get { return "Bereichsprüfung"; }
		}

		public override string Description {
			get { return "Ihre Eingabe liegt nicht in dem geforderten Bereich (" + _minValue.ToString() + " - " + _maxValue.ToString()+")!"; }
		}

		public override ErrorWeightTypes Weight {
			get { return _weight; }
			set { _weight = value; }
		}

		public int MinValue {
			get { return _minValue; }
			set { _minValue = value; }
		}
		public int MaxValue {
			get { return _maxValue; }
			set { _maxValue = value; }
		}

		#endregion Methods

		
		#region Methods
		/// <summary>
		/// Null passes. Anything else is reduced to its digits and punctuation first, so "12 kg" is
		/// read as 12 and passes the default range.
		/// </summary>
		public override bool Validate(object value) {

			if (value != null)	{
				string sValue = value.ToString();
				decimal dValue = GetDecimalValue( sValue );
				if (dValue < this.MinValue || dValue > this.MaxValue)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Keeps only digits, number characters and punctuation, then parses the result with the
		/// current culture. If nothing parses, for example with "abc", the result is 0, which lies
		/// inside the default range.
		/// </summary>
		private decimal GetDecimalValue(string value) {
			string sRet = "";
			decimal dRet;
			foreach (char c in value)
				if (char.IsDigit(c) || char.IsNumber(c) || char.IsPunctuation(c))
					sRet += c.ToString();

			decimal.TryParse(sRet, out dRet);
			return dRet;
		}

		#endregion Methods

		#region Fields
		private ErrorWeightTypes _weight;
		private int _minValue;
		private int _maxValue;
		#endregion Fields
	}
}

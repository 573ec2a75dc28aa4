/*
 * Holds the outcome of a validation as a flag, a message text and the highest error weight found.
 * A new instance reports no error and no description, and its weight keeps the enum's default
 * value.
 */
namespace Basis.Windows.Forms.Validation {
	public class ErrorInfo {

		#region Constructors

		public ErrorInfo()
		{
			_hasError = false;
			_description = null;
		}

		#endregion

		#region Fields

		private string _description;
		private bool _hasError;
		private ErrorWeightTypes _highestWeight;
			
		#endregion


		#region Properties

		public string Description {
			get { return _description; }
			set { _description = value; }
		}

		public bool HasError {
			get { return _hasError; }
			set { _hasError = value; }
		}

		public ErrorWeightTypes HighestErrorWeight {
			get { return _highestWeight; }
			set { _highestWeight = value; }
		}

		#endregion
	}
}

using System;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Validation {
	/// <summary>
	/// Dies ist die EventArg-Class Ùbergabe-Klasse fÅr das ControlActivation-Event ;)
	/// </summary>
	public class ControlActivationEventArgs : EventArgs {

		#region Constructor
		/// <summary>
		/// Carries the control that became active.
		/// </summary>
		public ControlActivationEventArgs(Control control) {
			Control = control;
		}
		#endregion Constructor

		/// <summary>
		/// Die Property Control gibt das aktive Control zurÅck
		/// </summary>
		public Control Control { get; private set; }
	}
}

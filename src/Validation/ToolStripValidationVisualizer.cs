using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Basis.Windows.Forms.Validation {
	/// <summary>
	/// Dies ist ein ToolStrip-Visualizer-Control, welches im STripDesigner des IDE eingebunden werden kann und vom Prinzip her einfach nur ein wenig Dekoration ist.
	/// 
	/// Es verhÑlt sich analog zu den normalen Validation.Visualizern
	/// </summary>
	[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
	public class ToolStripValidationVisualizer : ToolStripControlHost {
		
		#region Constructors

		/// <summary>
		/// Right-aligned with AutoSize off, so the host keeps a fixed 16 pixel width instead of
		/// sizing to the hosted control.
		/// </summary>
		public ToolStripValidationVisualizer() : base(CreateControlInstance()) {
			Alignment = ToolStripItemAlignment.Right;
			AutoSize = false;
			Width = 16;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Dock Fill lets the hosted visualizer follow the size of the host item.
		/// </summary>
		private static Control CreateControlInstance() {
			return new ValidationVisualizer() { CanSetSize = true, Dock = DockStyle.Fill, Size = new Size(16, 16) };
		}

		#endregion Methods

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ValidationVisualizer Visualizer {
			// Null if the hosted control is not a ValidationVisualizer.
			get { return Control as ValidationVisualizer; }
		}

		/// <summary>
		/// Forwards to the hosted visualizer, so it throws if Visualizer is null.
		/// </summary>
		public ValidationProvider Provider {
			get { return Visualizer.Provider; }
			set { Visualizer.Provider = value; }
		}

		/// <summary>
		/// Zur sicheren Anzeige einer quadratischen FlÑche darf die Hîhe meiner Meinung nach nicht
		/// kleiner sein als die Breite, wenn mich mal wer besser programmieren will, darf er es gerne versuchen ;)
		/// </summary>
		public override Size Size {
			get {
				return base.Size;
			}
			set {
				// Width always follows Height, so 20x16 becomes 16x16 and the area stays square.
				if (value.Height != value.Width)
					value.Width = value.Height;
				base.Size = value;
			}
		}
		#endregion Properties
	}
}

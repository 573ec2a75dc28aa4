using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Basis.Windows.Forms.Renderer;


namespace Basis.Windows.Forms {
	/// <summary>
	/// A form with renderer support.
	/// </summary>
	public class Form : System.Windows.Forms.Form, IDecorated {

		#region Public Constructors

		public Form() {
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);	// Always optimize double buffer drawing.
			this.SetStyle(ControlStyles.ResizeRedraw, true);			// Tell to redraw surface if resized.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.UpdateStyles();

			// Set renderer decorator.
			_Decorator = Basis.Windows.Forms.Renderer.StyleManager.Decorate(this);
		}

		#endregion Public Constructors



		#region Fields

		private Basis.Windows.Forms.Renderer.Decorator _Decorator;

		private string _DocumentText;

		#endregion Fields


		#region Properties

		/// <summary>
		/// Gets or sets the border style of the form.
		/// </summary>
		new public FormBorderStyle FormBorderStyle {
			get { return base.FormBorderStyle; }
			set {
				// Any other border style is silently ignored, so the form is always sizable or a
				// fixed dialog.
				if (value == FormBorderStyle.Sizable || value == FormBorderStyle.FixedDialog) {
					base.FormBorderStyle = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value to be used when the form is saved to a file.
		/// </summary>
		public string DocumentText {
			get { return _DocumentText; }
			set { _DocumentText = value; }
		}

		#endregion Properties

		#region Internals
		
		public SizeF AutoScalingFactor {
			get { return this.AutoScaleFactor; }
		}

		#endregion Internals

		#region Renderer

		#region IDecorated Members

		Decorator IDecorated.Decorator {
			get { return _Decorator; }
			set { _Decorator = value; }
		}

		#endregion

		#endregion Renderer


		#region Overrides

		/// <summary>
		///  Hides Form.Show
		/// </summary>
		/// <param name="owner"></param>
		public new void Show(IWin32Window owner) {
			// Centring over the owner is done here because the base centring only applies to modal
			// display.
			if (this.StartPosition == FormStartPosition.CenterParent && owner != null) {
				// An owner that is not a form falls back to the form that contains the owner.
				System.Windows.Forms.Form ownerForm = owner as System.Windows.Forms.Form;

				if (ownerForm == null && owner is Control) {
					ownerForm = ((Control)owner).FindForm();
				}
				if (ownerForm != null) {
					// Example: owner at left 100 width 800, this form width 400, gives left 100 +
					// (800 - 400) / 2 = 300.
					this.Location = new Point(ownerForm.Left + (ownerForm.Width - Width) / 2, ownerForm.Top + (ownerForm.Height - Height) / 2);
				}

				// Switching to Manual keeps the base Show from moving the form away from the
				// computed location.
				this.StartPosition = FormStartPosition.Manual;
			}
			else if(this.StartPosition == FormStartPosition.CenterParent && owner == null){
				// With no owner there is nothing to centre over, so the screen is used instead.
				this.StartPosition = FormStartPosition.CenterScreen;
			}

			base.Show(owner);
		}
		/// <summary>
		/// Overrides Form.CreateParams.
		/// </summary>
		protected override CreateParams CreateParams {
			get {
				return base.CreateParams;
			}
		}
		/// <summary>
		///  Overrides Form.OnPaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e) {
			// Painting goes to the base only when the decorator does not take it over in
			// BeforePaint.
			if (_Decorator != null) {
				if (!(_Decorator.BeforePaint(e))) {
					base.OnPaint(e);
					_Decorator.AfterPaint(e);
				}
			}
			else {
				base.OnPaint(e);
			}
		}
		/// <summary>
		///  Overrides Form.OnPaintBackground
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e) {
			if (_Decorator != null) {
				if (!(_Decorator.BeforePaintBackground(e))) {
					base.OnPaintBackground(e);
					_Decorator.AfterPaintBackground(e);
				}
			}
			else {
				base.OnPaintBackground(e);
			}
		}
		/// <summary>
		///  Overrides Control.WndProc
		/// </summary>
		/// <param name="m"></param>
		[System.Diagnostics.DebuggerStepThrough]
		protected override void WndProc(ref Message m) {
			// A true result from BeforeWndProc means the decorator handled the message and the
			// default handler is skipped.
			if (_Decorator != null) {
				if (!(_Decorator.BeforeWndProc(ref m))) {
					base.WndProc(ref m);
					_Decorator.AfterWndProc(ref m);
				}
			}
			else {
				base.WndProc(ref m);
			}
		}

		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
		}


		#endregion Overrides

		#region IDecorated Members

		void IDecorated.Invalidate() {
			Invalidate();
		}

		#endregion
	}
}

/*
 * Subclasses SplitContainer so that a decorator from StyleManager can take over painting and
 * window-message handling, and records whether BackColor was set through the public property. The
 * decorator is fetched once in the constructor and can be replaced later through IDecorated. Each
 * of OnPaint, OnPaintBackground and WndProc calls the decorator's Before hook first: true means
 * the decorator handled the call, so the base handler and the After hook are skipped.
 * InternalBackColor lets assembly code change the color without setting the IsBackColorSet flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Basis.Windows.Forms.Renderer;


namespace Basis.Windows.Forms {
	/// <summary>
	/// A SplitContainer with renderer support.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(SplitContainer))]
	[Designer("System.Windows.Forms.Design.SplitContainerDesigner, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class SplitContainer : System.Windows.Forms.SplitContainer, IDecorated {

		#region Public Constructors

		public SplitContainer() {
			// The result may be null; every override checks for null and then falls back to plain
			// base behavior.
			_Decorator = Basis.Windows.Forms.Renderer.StyleManager.Decorate(this);
		}

		#endregion Public Constructors


		#region Fields
		private Basis.Windows.Forms.Renderer.Decorator _Decorator;
		/// <summary>
		/// Starts false and is set only by the public BackColor setter, never by InternalBackColor.
		/// </summary>
		private bool _IsBackColorSet;
		#endregion Fields

		#region Public Methods
		#endregion Public Methods

		#region Private Methods
		#endregion Private Methods


		#region Protected Methods

		#region Renderer
		/// <summary>
		///  Overrides Control.OnPaint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			if (_Decorator != null) {
				// True from BeforePaint means the decorator drew everything itself, so base
				// painting and AfterPaint are both skipped.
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
		///  Overrides Control.OnPaintBackground
		/// </summary>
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
		protected override void WndProc(ref Message m) {
			if (_Decorator != null) {
				// When BeforeWndProc returns true, base.WndProc never sees the message, so default
				// handling of it is suppressed.
				if (!(_Decorator.BeforeWndProc(ref m))) {
					base.WndProc(ref m);
					_Decorator.AfterWndProc(ref m);
				}
			}
			else {
				base.WndProc(ref m);
			}
		}

		#endregion Renderer


		#endregion Protected Methods


		#region Properties
		#endregion Properties

		#region Internals

		internal bool IsBackColorSet {
			get { return _IsBackColorSet; }
		}

		/// <summary>
		/// Writes the base color directly, leaving _IsBackColorSet unchanged, so an assigned color
		/// stays apart from one the user chose.
		/// </summary>
		internal Color InternalBackColor {
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		#endregion Internals


		#region Overrides

		public override Color BackColor {
			get { return base.BackColor; }
			set {
				base.BackColor = value;
				// Once set, the flag stays true, even if the color is later set back to its
				// default.
				_IsBackColorSet = true;
			}
		}

		#endregion Overrides


		#region Renderer

		#region IDecorated Members

		/// <summary>
		/// Assigning null here makes the overrides fall back to base handling only.
		/// </summary>
		Decorator IDecorated.Decorator {
			get { return _Decorator; }
			set { _Decorator = value; }
		}

		void IDecorated.Invalidate() {
			Invalidate();
		}

		#endregion

		#endregion Renderer
	}
}

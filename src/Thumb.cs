/*
 * Internal hand-cursor control that tracks pressed and hovered state from mouse events and
 * repaints on each change, so a decorator can draw those states. The decorator is fetched from
 * StyleManager after styles and cursor are set, and the paint and message overrides use the
 * Before/After pattern: a true Before result skips both base handling and the After hook.
 * IsPressed and IsHovered are read-only views of the flags for code elsewhere in the assembly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;


namespace Basis.Windows.Forms {
	[ToolboxItem(false)]
	internal class Thumb : Control, IDecorated {
		
		#region Public Constructors

		public Thumb() {
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);	// Always optimize double buffer drawing.
			SetStyle(ControlStyles.ResizeRedraw, true);				// Tell to redraw surface if resized.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Applies the style bits set above to the control.
			UpdateStyles();

			// Runs before Decorate, so the hand cursor is already set when the decorator is
			// created.
			Initialize();

			// Set renderer decorator.
			_Decorator = StyleManager.Decorate(this);
		}
		#endregion Public Constructors
		
		#region Private Methods

		private void Initialize() {
			Cursor = Cursors.Hand;
		}

		#endregion Private Methods


		#region Internals

		internal bool IsPressed {
			get { return _IsPressed; }
		}
		internal bool IsHovered {
			get { return _IsHovered; }
		}

		#endregion Internals


		#region Protected Methods

		/// <summary>
		///  Overrides Control.OnMouseDown
		/// </summary>
		/// <param name="mevent"></param>
		protected override void OnMouseDown(MouseEventArgs mevent) {
			base.OnMouseDown(mevent);
			// Set after the base handler, so MouseDown subscribers still see the previous state;
			// Invalidate then repaints with the new one.
			_IsPressed = true;
			Invalidate();
		}
		/// <summary>
		///  Overrides Control.OnMouseUp
		/// </summary>
		/// <param name="mevent"></param>
		protected override void OnMouseUp(MouseEventArgs mevent) {
			base.OnMouseUp(mevent);
			// Any button's release clears the flag, so pressing two buttons and releasing one
			// already reports not pressed.
			_IsPressed = false;
			Invalidate();
		}
		/// <summary>
		///  Overrides Control.OnMouseEnter
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			// Set after MouseEnter is raised, then Invalidate repaints in the hover state.
			_IsHovered = true;
			Invalidate();
		}
		/// <summary>
		///  Overrides Control.OnMouseLeave
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			// Cleared on leave even while a button is held, so _IsPressed can stay true while
			// _IsHovered is false.
			_IsHovered = false;
			Invalidate();
		}


		#region Renderer

		/// <summary>
		///  Overrides Control.OnPaint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			if (_Decorator != null) {
				// True from the decorator skips base painting and AfterPaint.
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
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			if (_Decorator != null) {
				if (!(_Decorator.BeforePaintBackground(pevent))) {
					base.OnPaintBackground(pevent);
					_Decorator.AfterPaintBackground(pevent);
				}
			}
			else {
				base.OnPaintBackground(pevent);
			}
		}
		/// <summary>
		///  Overrides Control.WndProc
		/// </summary>
		protected override void WndProc(ref Message m) {
			if (_Decorator != null) {
				// When the decorator handles the message, base.WndProc is not called and default
				// handling does not happen.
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



		#region Fields

		/// <summary>
		/// May be null, in which case painting and messages fall through to Control.
		/// </summary>
		Decorator _Decorator;
		bool _IsPressed;
		bool _IsHovered;

		#endregion Fields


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

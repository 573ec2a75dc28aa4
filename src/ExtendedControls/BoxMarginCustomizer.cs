/*
 * Reserves a blank margin inside a text box or the edit part of a combo box and fills it with
 * either an icon from an ImageList, a custom painter's drawing, or a real control moved into that
 * space. Attach subclasses the native edit window, and SetMargin sizes the near margin, meaning
 * left or right depending on the window's right-to-left style bits. Every property setter re-runs
 * SetMargin. WndProc then repaints the icon or painter output after the native paint and after
 * focus, mouse and key messages. When a Control is set, WndProc only keeps that control positioned
 * over the margin.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
namespace Basis.Windows.Forms.ExtendedControls
{

	class BoxMarginCustomizer : NativeWindow
	{
		/// <summary>
		/// A value below zero means no icon: SetMargin gives a zero margin and RePaint draws
		/// nothing.
		/// </summary>
		private int _Icon = -1;
		#region Properties


		/// <summary>
		/// When set, this takes precedence in SetMargin, and WndProc only repositions it instead of
		/// painting.
		/// </summary>
		private Control _Control;
		private bool _IsComboBox;
		private ImageList _ImageList;
		/// <summary>
		/// Cached from the painter by SetMargin and reused by RePaint as the drawing width, so
		/// SetMargin must run before the painter is drawn.
		/// </summary>
		private int _CustomWidth;
		private ITextBoxMarginCustomisePainter _CustomPainter;

		public Control Control
		{
			get
			{ return _Control; }
			set
			{
				_Control = value;
				// Setting this before Attach does nothing, because SetMargin returns while no
				// handle is assigned; Attach calls SetMargin again afterwards.
				SetMargin();
			}
		}

		public ITextBoxMarginCustomisePainter CustomPainter
		{
			get
			{ return _CustomPainter; }
			set
			{
				_CustomPainter = value;
				SetMargin();
			}
		}

		public int Icon
		{
			get
			{ return _Icon; }
			set
			{
				_Icon = value;
				SetMargin();
			}
		}

		public ImageList ImageList
		{
			get
			{ return _ImageList; }
			set
			{
				_ImageList = value;
				SetMargin();
			}
		}

		#endregion

		#region Windows API Imports and Declarations

		[DllImport("user32", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

		[DllImport("user32", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, [MarshalAs(UnmanagedType.LPTStr)] string lpszClass, [MarshalAs(UnmanagedType.LPTStr)] string lpszWindow);

		[DllImport("user32", CharSet = CharSet.Auto)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32")]
		private static extern IntPtr GetDC(IntPtr hwnd);

		[DllImport("user32")]
		private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

		[DllImport("user32")]
		private static extern int GetClientRect(IntPtr hwnd, ref RECT rc);

		[DllImport("user32")]
		private static extern int GetWindowRect(IntPtr hwnd, ref RECT rc);

		private const int EC_LEFTMARGIN = 1;
		private const int EC_RIGHTMARGIN = 2;
		private const int EM_SETMARGINS = 211;
		private const int EM_GETMARGINS = 212;

		private const int WM_PAINT = 0xF;
		private const int WM_SETFOCUS = 0x7;
		private const int WM_KILLFOCUS = 0x8;
		private const int WM_SETFONT = 0x30;
		private const int WM_MOUSEMOVE = 0x200;
		private const int WM_LBUTTONDOWN = 0x201;
		private const int WM_RBUTTONDOWN = 0x204;
		private const int WM_MBUTTONDOWN = 0x207;
		private const int WM_LBUTTONUP = 0x202;
		private const int WM_RBUTTONUP = 0x205;
		private const int WM_MBUTTONUP = 0x208;
		private const int WM_LBUTTONDBLCLK = 0x203;
		private const int WM_RBUTTONDBLCLK = 0x206;
		private const int WM_MBUTTONDBLCLK = 0x209;

		private const int WM_KEYDOWN = 0x100;
		private const int WM_KEYUP = 0x101;
		private const int WM_CHAR = 0x102;

		private const int GWL_EXSTYLE = -20;

		private const int WS_EX_RIGHT = 0x1000;
		private const int WS_EX_RTLREADING = 0x2000;
		private const int WS_EX_LEFTSCROLLBAR = 0x4000;

		#endregion

		/// <summary>
		/// Returns the first child window of class EDIT, or IntPtr.Zero if the combo box has none.
		/// </summary>
		public static IntPtr ComboEdithWnd(IntPtr handle)
		{
			return FindWindowEx(handle, IntPtr.Zero, "EDIT", null);
		}

		public void Attach(ComboBox comboBox)
		{
			// Releases any previously subclassed window so that one instance hooks only one window
			// at a time.
			if (!Handle.Equals(IntPtr.Zero))
				ReleaseHandle();

			_IsComboBox = true;

			// A DropDownList combo box has no edit child, so the combo box window itself is
			// hooked.
			if (comboBox.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList)
				AssignHandle(comboBox.Handle);
			else
				AssignHandle(ComboEdithWnd(comboBox.Handle));

			SetMargin();
		}

		public void Attach(TextBox textBox)
		{
			if (!Handle.Equals(IntPtr.Zero))
				ReleaseHandle();

			AssignHandle(textBox.Handle);
			SetMargin();
		}

		protected override void WndProc(ref Message m)
		{
			// The native paint runs first, so the icon drawn afterwards lands on top of it.
			base.WndProc(ref m);

			if (_Control == null)
			{
				switch (m.Msg)
				{
					case WM_SETFONT:

						SetMargin();
						break;

					case WM_PAINT:

						RePaint();
						break;

					case WM_SETFOCUS: //no break
					case WM_KILLFOCUS:

						RePaint();
						break;

					case WM_LBUTTONDOWN: //no break
					case WM_RBUTTONDOWN:
					case WM_MBUTTONDOWN:

						RePaint();
						break;

					case WM_LBUTTONUP: //no break
					case WM_RBUTTONUP:
					case WM_MBUTTONUP:

						RePaint();
						break;

					case WM_LBUTTONDBLCLK: //no break
					case WM_RBUTTONDBLCLK:
					case WM_MBUTTONDBLCLK:

						RePaint();
						break;

					case WM_KEYDOWN: //no break
					case WM_KEYUP:
					case WM_CHAR:

						RePaint();
						break;

					case WM_MOUSEMOVE:

						// For WM_MOUSEMOVE, wParam holds the key-state flags, so a repaint happens
						// only while a mouse button or Shift/Ctrl is held.
						if (!m.WParam.Equals(IntPtr.Zero))
							RePaint();
						break;
				}
			}
			else
			{
				// In control mode a paint only triggers repositioning; nothing is drawn here.
				if (m.Msg == WM_PAINT)
				{
					MoveControl();
				}
			}
		}


		public static int NearMargin(Control ctl)
		{
			IntPtr handle = ctl.Handle;
			if (typeof(ComboBox).IsAssignableFrom(ctl.GetType()))
				handle = ComboEdithWnd(handle);

			return NearMargin(handle);
		}

		public static void NearMargin(Control ctl, int margin)
		{
			IntPtr handle = ctl.Handle;
			if (typeof(ComboBox).IsAssignableFrom(ctl.GetType()))
				handle = ComboEdithWnd(handle);

			NearMargin(handle, margin);
		}

		public static int FarMargin(Control ctl)
		{
			IntPtr handle = ctl.Handle;
			if (typeof(ComboBox).IsAssignableFrom(ctl.GetType()))
				handle = ComboEdithWnd(handle);

			return FarMargin(handle);
		}

		public static void FarMargin(Control ctl, int margin)
		{
			IntPtr handle = ctl.Handle;
			if (typeof(ComboBox).IsAssignableFrom(ctl.GetType()))
				handle = ComboEdithWnd(handle);

			FarMargin(handle, margin);
		}


		private static int NearMargin(IntPtr handle)
		{
			// EM_GETMARGINS packs the left margin into the low word and the right margin into the
			// high word; in right-to-left layout the near side is the right one.
			int margin = SendMessage(handle, EM_GETMARGINS, 0, 0);

			if (IsRightToLeft(handle))
				margin /= 65536;
			else
				margin &= 65535;

			return margin;
		}

		private static void NearMargin(IntPtr handle, int margin)
		{
			int side = IsRightToLeft(handle) ? EC_RIGHTMARGIN : EC_LEFTMARGIN;

			// EC_RIGHTMARGIN reads the high word of lParam, so 20 is sent as 20 * 65536 = 1310720,
			// while a left margin stays in the low word.
			if (side == EC_LEFTMARGIN)
				margin &= 65535;
			else
				margin *= 65536;

			SendMessage(handle, EM_SETMARGINS, side, margin);
		}


		private static int FarMargin(IntPtr handle)
		{
			int margin = SendMessage(handle, EM_GETMARGINS, 0, 0);

			if (IsRightToLeft(handle))
				margin &= 65535;
			else
				margin /= 65536;

			return margin;
		}

		private static void FarMargin(IntPtr handle, int margin)
		{
			int side = IsRightToLeft(handle) ? EC_LEFTMARGIN : EC_RIGHTMARGIN;

			if (side == EC_LEFTMARGIN)
				margin &= 65535;
			else
				margin *= 65536;

			SendMessage(handle, EM_SETMARGINS, side, margin);
		}

		/// <summary>
		/// Any one of the three extended-style bits counts as right-to-left layout.
		/// </summary>
		private static bool IsRightToLeft(IntPtr handle)
		{
			int exStyle = GetWindowLong(handle, GWL_EXSTYLE);

			return ((exStyle & WS_EX_RIGHT) == WS_EX_RIGHT) || ((exStyle & WS_EX_RTLREADING) == WS_EX_RTLREADING) || ((exStyle & WS_EX_LEFTSCROLLBAR) == WS_EX_LEFTSCROLLBAR);
		}


		private void MoveControl()
		{
			if (_Control == null) return;

			Point prevLoc = _Control.Location;
			RECT boxRect = new RECT();
			GetWindowRect(Handle, ref boxRect);
			// GetWindowRect gives screen coordinates; for a box with top 100, bottom 124 and a
			// control height of 16, Y = 100 + (24 - 16) / 2 = 104, then converted to parent client
			// coordinates below.
			Point nextLoc = new Point(boxRect.left + 2, boxRect.top + (boxRect.bottom - boxRect.top - _Control.Height) / 2);
			if (IsRightToLeft(Handle))
				nextLoc.X = boxRect.right - _Control.Width - 2;

			if (_Control.Parent != null)
				nextLoc = _Control.Parent.PointToClient(nextLoc);

			// Moving only on change avoids resetting the location and z-order on every paint.
			if (!prevLoc.Equals(nextLoc))
			{
				_Control.Location = nextLoc;
				_Control.BringToFront();
			}
		}

		private void RePaint()
		{
			if ((ImageList == null || _Icon < 0) && _CustomPainter == null)
				return;

			RECT boxRect = new RECT();
			GetClientRect(Handle, ref boxRect);
			bool isRightToLeft = IsRightToLeft(Handle);

			IntPtr wnd = this.Handle;
			IntPtr dc = GetDC(wnd);
			Graphics g = Graphics.FromHdc(dc);

			if (_CustomPainter == null)
			{
				int imageSize = _ImageList.ImageSize.Height;
				// The icon is vertically centred and sits 2 pixels from the near edge.
				Point loc = new Point(0, boxRect.top + (boxRect.bottom - boxRect.top - imageSize) / 2) { X = isRightToLeft ? boxRect.right - imageSize - 2 : 2 };
				// The 20-pixel shift matches the 20 pixels that SetMargin adds for right-to-left
				// combo boxes.
				if (_IsComboBox && IsRightToLeft(wnd))
					loc.X -= 20;
				if (_Icon > -1)
				{
					// Clipping to 4 pixels less than the image height cuts off the bottom of the
					// icon.
					g.SetClip(new Rectangle(loc.X, loc.Y, _ImageList.ImageSize.Width, _ImageList.ImageSize.Height - 4));
					_ImageList.Draw(g, loc, _Icon);
					g.ResetClip();
				}
			}
			else
			{
				// The painter gets a rectangle at the client origin, _CustomWidth wide and as tall
				// as the client area, plus the layout direction.
				Rectangle layout = new Rectangle(new Point(0, 0), new Size(_CustomWidth, (boxRect.bottom - boxRect.top)));
				_CustomPainter.Draw(g, layout, isRightToLeft);
			}

			g.Dispose();

			ReleaseDC(wnd, dc);
		}

		private void SetMargin()
		{
			if (Handle.Equals(System.IntPtr.Zero))
				return;

			// Priority is control, then ImageList, then custom painter; only the first one present
			// sets the margin.
			if (_Control != null)
			{
				NearMargin(Handle, _Control.Width + 4);
				MoveControl();
			}
			else if (_ImageList != null)
			{
				// A 16-pixel image gives a 20-pixel margin, or 40 for a right-to-left combo box,
				// and the margin is zero when no icon is selected.
				int width = _ImageList.ImageSize.Width + 4;
				if (_IsComboBox && IsRightToLeft(Handle))
					width += 20;
				NearMargin(Handle, _Icon >= 0 ? width : 0);
			}
			else if (_CustomPainter != null)
			{
				_CustomWidth = _CustomPainter.GetMarginWidth();
				NearMargin(Handle, _CustomWidth);
			}
		}

		//Windows API Declarartion Area
		private struct RECT { public int left; public int top; public int right; public int bottom; }

	}

}

// The Windows API members this library calls. On Windows each member calls user32/gdi32/uxtheme
// as declared there; off Windows (Mono on Linux) those entry points are absent, so there this
// class stands in for the Windows API: each call does nothing and returns the neutral value.
namespace Basis.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    internal static class NativeMethods
    {
        /// <summary>
        /// Read once when the type initializes. Only PlatformID.Win32NT counts, so each wrapper
        /// below reaches user32, gdi32 or uxtheme only on that platform.
        /// </summary>
        private static readonly bool OnWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        public const int WM_LBUTTONDOWN = 0x0201;
        public const int EM_SETMARGINS = 0x00D3;
        public const int EC_LEFTMARGIN = 0x0001;
        public const int EC_RIGHTMARGIN = 0x0002;
        /// <summary>
        /// TV_FIRST (0x1100) plus the message offset: 0x1100 + 44 is 0x112C and 0x1100 + 45 is
        /// 0x112D.
        /// </summary>
        public const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
        public const int TVM_GETEXTENDEDSTYLE = 0x1100 + 45;

        public enum Msg
        {
            WM_SETTEXT = 0x000C,
            WM_ERASEBKGND = 0x0014,
            WM_SETCURSOR = 0x0020,
            WM_GETMINMAXINFO = 0x0024,
            WM_WINDOWPOSCHANGING = 0x0046,
            WM_HELP = 0x0053,
            WM_NCCALCSIZE = 0x0083,
            WM_NCHITTEST = 0x0084,
            WM_NCPAINT = 0x0085,
            WM_NCACTIVATE = 0x0086,
            WM_NCMOUSEMOVE = 0x00A0,
            WM_NCLBUTTONDOWN = 0x00A1,
            WM_SYSCOMMAND = 0x0112,
            WM_INITMENU = 0x0116
        }

        /// <summary>
        /// Return codes for WM_NCHITTEST. Returning one of 10 to 17 marks that spot as a sizing
        /// edge or corner, so the window can be resized from there.
        /// </summary>
        public enum HitTest
        {
            HTCLIENT = 1,
            HTCAPTION = 2,
            HTLEFT = 10,
            HTRIGHT = 11,
            HTTOP = 12,
            HTTOPLEFT = 13,
            HTTOPRIGHT = 14,
            HTBOTTOM = 15,
            HTBOTTOMLEFT = 16,
            HTBOTTOMRIGHT = 17
        }

        /// <summary>
        /// Sequential layout keeps the field order equal to the native struct's so it marshals as
        /// is; swapping X and Y would swap the coordinates.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Right and Bottom are exclusive, as in Rectangle: Left 10 and Right 30 give Width 20,
            /// and FromLTRB(10, 5, 30, 25) gives a 20 by 20 Rectangle at (10, 5).
            /// </summary>
            public int Width { get { return Right - Left; } }
            public int Height { get { return Bottom - Top; } }
            public Rectangle Rect { get { return Rectangle.FromLTRB(Left, Top, Right, Bottom); } }

            public static RECT FromRectangle(Rectangle r)
            {
                return new RECT { Left = r.Left, Top = r.Top, Right = r.Right, Bottom = r.Bottom };
            }

            public static explicit operator Rectangle(RECT r)
            {
                return r.Rect;
            }
        }

        /// <summary>
        /// Layout for the lParam of WM_NCCALCSIZE when wParam is nonzero. The first RECT carries
        /// the proposed window bounds in and the new client area out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NCCALCSIZE_PARAMS
        {
            public RECT rectProposed;
            public RECT rectBeforeMove;
            public RECT rectClientBeforeMove;
            public IntPtr lpPos;
        }

        /// <summary>
        /// Layout for the lParam of WM_GETMINMAXINFO; the two track sizes bound how small and how
        /// large the user can drag the window.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        public static bool IsVistaOrLater
        {
            // False off Windows whatever the version; on Windows any major version of 6 or higher
            // passes.
            get { return OnWindows && Environment.OSVersion.Version.Major >= 6; }
        }

        public static int LOW_ORDER(int value)
        {
            // Keeps the low 16 bits and sign-extends them through the short cast: 0x0001FFFF gives
            // -1, 0x00020005 gives 5.
            return (short)(value & 0xFFFF);
        }

        public static Point GetPointFromLPARAM(int lParam)
        {
            // X comes from the low word and Y from the high word, both sign-extended so points
            // left of or above the origin stay negative: 0xFFF60014 gives (20, -10).
            return new Point((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
        }

        /// <summary>
        /// Off Windows the result is 0, which a caller cannot tell apart from a zero returned by a
        /// real message.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return OnWindows ? Native.SendMessage(hWnd, msg, wParam, lParam) : 0;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
        {
            return OnWindows ? Native.SendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam)
        {
            return OnWindows ? Native.SendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }

        public static bool GetWindowRect(IntPtr hWnd, ref RECT rect)
        {
            // The && stops before the call off Windows, so rect keeps whatever the caller put in
            // and the result is false.
            return OnWindows && Native.GetWindowRect(hWnd, ref rect);
        }

        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            // A DC obtained here belongs to the window and goes back through ReleaseDC with the
            // same window handle.
            return OnWindows ? Native.GetWindowDC(hWnd) : IntPtr.Zero;
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            return OnWindows ? Native.ReleaseDC(hWnd, hDC) : 0;
        }

        public static IntPtr SetCursor(IntPtr hCursor)
        {
            return OnWindows ? Native.SetCursor(hCursor) : IntPtr.Zero;
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            return OnWindows && Native.DeleteObject(hObject);
        }

        public static int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList)
        {
            // The native call returns an HRESULT, and 0 is S_OK, so off Windows this reports
            // success.
            return OnWindows ? Native.SetWindowTheme(hWnd, pszSubAppName, pszSubIdList) : 0;
        }

        /// <summary>
        /// Being private, these imports are reached only through the wrappers above. P/Invoke loads
        /// a DLL at its first call, so an import the guard never reaches never fails to load.
        /// </summary>
        private static class Native
        {
            [DllImport("user32.dll")]
            public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

            [DllImport("user32.dll")]
            public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

            /// <summary>
            /// CharSet.Unicode marshals the string as UTF-16 and makes the runtime bind the wide
            /// entry point, SendMessageW.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

            [DllImport("user32.dll")]
            public static extern IntPtr GetWindowDC(IntPtr hWnd);

            [DllImport("user32.dll")]
            public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

            [DllImport("user32.dll")]
            public static extern IntPtr SetCursor(IntPtr hCursor);

            [DllImport("gdi32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool DeleteObject(IntPtr hObject);

            [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
            public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);
        }
    }
}

/*
 * Draws a custom title bar, frame and caption buttons for a Windows Forms form by intercepting its
 * window messages whenever visual styles are off under Windows 6 or later. BeforeWndProc sends
 * frame painting, client-area sizing, hit testing, cursor, mouse and min/max messages to private
 * handlers. AfterWndProc repaints the frame after messages that can make the default procedure
 * redraw the caption. The hover flags set by mouse moves are read back when the buttons are
 * painted, and FullInvalidate sends a fresh WM_NCPAINT so that a change shows at once. All
 * geometry comes from _Border and the scaled HeaderHeight, so the sizing, hit-test and painting
 * code must agree on those two values.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Basis.Windows.Forms.Renderer.Blue
{
    /// <summary>
    /// Decorates one Form, which it reads and writes through _Control; colours come from the
    /// ColorTable supplied to the base class.
    /// </summary>
    class FormDecorator : Decorator
    {
        /// <summary>
        /// The decorated form, cast once in the constructor; every painting, sizing and hit-test
        /// step reads its size, state and box flags.
        /// </summary>
        readonly Form _Control;
        /// <summary>
        /// Set by OnNonClientMouseMove and read by the Draw*Button methods to decide whether the
        /// button gets a highlight.
        /// </summary>
        bool _MinimizeHover;
        bool _MaximizeHover;
        bool _CloseHover;
        /// <summary>
        /// Chooses the arc outline of GetFormPath over four straight edges when the frame border is
        /// drawn, and picks the region that UpdateRegion applies.
        /// </summary>
        readonly bool _RoundedEdges;
        /// <summary>
        /// The initialiser is replaced in the constructor by the system frame border width, which
        /// is the thickness of the side and bottom frame and of the resize bands.
        /// </summary>
        readonly int _Border = 4;
        /// <summary>
        /// Unscaled header height; read it through HeaderHeight, which applies the form's
        /// auto-scaling factor.
        /// </summary>
        readonly int _HeaderHeight = 24;
        /// <summary>
        /// Starts true, so the frame uses the active colours until the first WM_NCACTIVATE arrives.
        /// </summary>
        bool _IsActive = true;

        /// <summary>
        /// The control must be a Form; otherwise the cast yields null and setting BackColor throws.
        /// For example, a caption height of 23 and a border of 4 give a header of 27 before
        /// scaling.
        /// </summary>
        public FormDecorator(Control control, BaseColorTable colorTable)
            : base(control, colorTable)
        {
            _Control = control as Form;
            _Control.BackColor = colorTable.ToolStripPanelGradientBegin;
            _Border = SystemInformation.FrameBorderSize.Width;
            _HeaderHeight = SystemInformation.CaptionHeight + _Border;
            // Both handlers reset the window region to the full form rectangle.
            _Control.Resize += Control_Resize;
            _Control.Shown += Control_Shown;
        }

        /// <summary>
        /// Runs the base disposal first, then detaches the Resize handler and undoes the region and
        /// back colour changes made for the custom frame.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _Control.Resize -= Control_Resize;
            // Clearing the region restores the default window shape set by Resize and Shown, and
            // the back colour set in the constructor goes back to the default.
            _Control.Region = null;
            _Control.ResetBackColor();
        }

        /// <summary>
        /// Runs before the default window procedure. Returning true means the message was handled
        /// here and m.Result carries the answer; returning false passes the message on.
        /// </summary>
        public override bool BeforeWndProc(ref Message m)
        {
            // This should only happen when vista styles are not being used,
            // but just in case
            var msg = (NativeMethods.Msg)m.Msg;
            // When visual styles are on under Windows 6 or later the system frame is left alone
            // and every message goes to the default procedure; so it is off Windows, where the
            // window manager draws the frame.
            if (IsVistaStyleEnabled || Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;

            // Cases that break out of the switch fall through to the final return false, so the
            // default procedure still runs for them.
            switch (msg)
            {
                case NativeMethods.Msg.WM_WINDOWPOSCHANGING:
                    // The default procedure applies the size limits to a move or resize; the frame
                    // is repainted by the WM_NCPAINT that follows the change.
                    return false;
                // Both messages repaint the whole custom frame, except while minimized, and are
                // then marked as handled.
                case NativeMethods.Msg.WM_ERASEBKGND:
                case NativeMethods.Msg.WM_NCPAINT:
                    if (_Control.WindowState != FormWindowState.Minimized)
                        OnPaintNonClientArea(m);
                    return true;
                case NativeMethods.Msg.WM_NCACTIVATE:
                    // Only activation of the form's own window is recorded, and the flag is true
                    // only when wParam is exactly 1.
                    if (m.HWnd == _Control.Handle)
                        _IsActive = m.WParam == new IntPtr(1);
                    return false;
                case NativeMethods.Msg.WM_NCMOUSEMOVE:
                    // LParam packs the screen x in its low word and y in its high word; the
                    // Point(int) constructor splits them.
                    OnNonClientMouseMove(new Point(m.LParam.ToInt32()));
                    m.Result = IntPtr.Zero;
                    return true;
                // OnNonClientCalculateSize always returns true, so this message is always answered
                // with 1 and the default sizing never runs.
                case NativeMethods.Msg.WM_NCCALCSIZE:
                    if (OnNonClientCalculateSize(ref m))
                    {
                        m.Result = new IntPtr(1);
                        return true;
                    }
                    break;
                case NativeMethods.Msg.WM_SETCURSOR:
                    if (OnSetCursor(ref m))
                    {
                        m.Result = new IntPtr(1);
                        return true;
                    }
                    break;
                // OnNonClientHitTest writes its own hit-test code into m.Result; when it returns
                // false the default procedure supplies the code.
                case NativeMethods.Msg.WM_NCHITTEST:
                    if (OnNonClientHitTest(ref m))
                        return true;
                    break;
                // Clicks on a caption button or on a resize edge are consumed here; anything else,
                // such as a click on the caption, goes to the default procedure.
                case NativeMethods.Msg.WM_NCLBUTTONDOWN:
                    if (OnNonClientLeftButtonDown(ref m))
                    {
                        m.Result = IntPtr.Zero;
                        return true;
                    }
                    break;
                // OnGetMinMaxInfo edits the structure in place and returns false, so the form's
                // own handling still runs afterwards.
                case NativeMethods.Msg.WM_GETMINMAXINFO:
                    if (OnGetMinMaxInfo(ref m))
                        return true;
                    break;
            }

            return false;
        }
        /// <summary>
        /// Fills the client area with a vertical gradient; the 90 degree angle runs from the middle
        /// colour at the top to the end colour at the bottom.
        /// </summary>
        public override void AfterPaintBackground(PaintEventArgs e)
        {
            if (IsVistaStyleEnabled)
                return;

            using (var b = new LinearGradientBrush(_Control.ClientRectangle, ColorTable.ToolStripGradientMiddle,
                ColorTable.ToolStripGradientEnd, 90.0f))
            {
                e.Graphics.FillRectangle(b, _Control.ClientRectangle);
            }
        }
        /// <summary>
        /// Runs after the default procedure, so the custom frame is painted over anything it drew
        /// for these messages.
        /// </summary>
        public override void AfterWndProc(ref Message m)
        {
            // This should only happen when vista styles are not being used,
            // but just in case
            if (IsVistaStyleEnabled)
                return;

            switch ((NativeMethods.Msg)m.Msg)
            {
                // Repaints after an activation change so that _IsActive, set in BeforeWndProc,
                // shows in the title bar colours.
                case NativeMethods.Msg.WM_NCACTIVATE:
                    if (_Control.WindowState != FormWindowState.Minimized)
                        OnPaintNonClientArea(m);
                    break;
                // Changing the text or opening a help or system menu can make the default
                // procedure redraw its caption, so the frame is painted again unless minimized.
                case NativeMethods.Msg.WM_SETTEXT:
                case NativeMethods.Msg.WM_HELP:
                case NativeMethods.Msg.WM_SYSCOMMAND:
                case NativeMethods.Msg.WM_INITMENU:
                    if (_Control.WindowState != FormWindowState.Minimized)
                        OnPaintNonClientArea(m);
                    break;
            }
        }
        /// <summary>
        /// Resets the region to the form's new size, so a region left from a smaller size would not
        /// clip the enlarged window.
        /// </summary>
        private void Control_Resize(Object sender, EventArgs e)
        {
            if (!IsVistaStyleEnabled)
            {
                var r = new Rectangle(Point.Empty, _Control.Size);
                _Control.Region = new Region(r);
            }
        }
        /// <summary>
        /// Gives the form a full rectangular region at first display, before any resize has
        /// happened.
        /// </summary>
        private void Control_Shown(Object sender, EventArgs e)
        {
            if (!IsVistaStyleEnabled)
            {
                var r = new Rectangle(Point.Empty, _Control.Size);
                _Control.Region = new Region(r);
            }
        }
        /// <summary>
        /// Scales the header height and rounds it with Convert.ToInt32, which rounds halves to
        /// even: 27 times 1.25 gives 33.75, so 34; 27 times 1.5 gives 40.5, so 40.
        /// </summary>
        int HeaderHeight
        {
            get { 
                return Convert.ToInt32(_HeaderHeight * _Control.AutoScalingFactor.Height);
            }
        }

        /// <summary>
        /// Buttons are 20 by 20 pixels at y 3, counted back from the right edge of the display
        /// rectangle. With a width of 400, close is at x 380, maximize at 360 and minimize at 340,
        /// or at 360 when there is no maximize box.
        /// </summary>
        private Rectangle GetMinimizeButtonRectangle()
        {
            return (_Control.MaximizeBox ? new Rectangle(_Control.DisplayRectangle.Width - 60, 3, 20, 20) : new Rectangle(_Control.DisplayRectangle.Width - 40, 3, 20, 20));
        }
        private Rectangle GetMaximizeButtonRectangle()
        {
            return new Rectangle(_Control.DisplayRectangle.Width - 40, 3, 20, 20);
        }
        private Rectangle GetCloseButtonRectangle()
        {
            return new Rectangle(_Control.DisplayRectangle.Width - 20, 3, 20, 20);
        }
        /// <summary>
        /// Paints the frame onto the window DC in two stages. The header, including its icon, text
        /// and buttons, is drawn into an off-screen buffer and shown in one step; the side and
        /// bottom bars and the outline are then drawn straight onto the DC.
        /// </summary>
        void OnPaintNonClientArea(Message m)
        {
            NativeMethods.RECT rect = new NativeMethods.RECT();
            Graphics g = null;
            IntPtr hdc = IntPtr.Zero;
            bool active = IsActiveWindow;
            
            try
            {
                NativeMethods.GetWindowRect(m.HWnd, ref rect);
                
                // Returning here still runs the finally block, but nothing has been acquired yet.
                if (rect.Width == 0 || rect.Height == 0)
                    return;

                // The header starts 1 pixel in from the left and top so the outer border line
                // drawn later stays visible.
                var nonClientRect = new Rectangle(1, 1, _Control.Width - 2, HeaderHeight);

                hdc = NativeMethods.GetWindowDC(m.HWnd);
                g = Graphics.FromHdc(hdc);

                // Everything drawn through bgg lands in the buffer and appears only when bg.Render
                // copies it to the window.
                var bg = BufferedGraphicsManager.Current.Allocate(g, nonClientRect);
                var bgg = bg.Graphics;

                using (var titleBarBrush = new SolidBrush(active ? ColorTable.ActiveTitleBarBackgroundDark : ColorTable.InactiveTitleBarBackgroundDark))
                {
                    // The dark fill stops 1 pixel short of the bottom, where the separator line
                    // goes.
                    bgg.FillRectangle(titleBarBrush, new Rectangle(nonClientRect.Location, new Size(nonClientRect.Width, nonClientRect.Height - 1)));
                }

                using (var b = new LinearGradientBrush(nonClientRect, Color.FromArgb(0, 255, 255, 255), 
                    active ? ColorTable.ActiveTitleBarBackgroundLight : ColorTable.InactiveTitleBarBackgroundLight, 
                    LinearGradientMode.Vertical))
                {
                    // Factor 0 gives the transparent start colour and factor 1 the light colour.
                    // For a 27 pixel header the light tint is 0.9 strong at the top, fades to
                    // clear by about pixel 8 (0.3) and grows back to full strength at the bottom.
                    var blend = new Blend(4);
                    blend.Positions[0] = 0.0f;
                    blend.Factors[0] = 0.9f;
                    blend.Positions[1] = 0.2f;
                    blend.Factors[1] = 0.5f;
                    blend.Positions[2] = 0.3f;
                    blend.Factors[2] = 0.0f;
                    blend.Positions[3] = 1.0f;
                    blend.Factors[3] = 1.0f;
                    b.Blend = blend;

                    bgg.FillRectangle(b, nonClientRect);
                }

                using (var p = new Pen(active ? ColorTable.ActiveTitleBarBorder : ColorTable.InactiveTitleBarBorder))
                {
                    // The separator sits on the header's last row and reaches across the full
                    // window width taken from GetWindowRect.
                    bgg.DrawLine(p, 1, nonClientRect.Bottom - 1, rect.Width - 1, nonClientRect.Bottom - 1);
                }

                if (_Control.ShowIcon)
                {
                    // Centres a 16 pixel icon in the header: (27 - 16) / 2 gives an offset of 5,
                    // and 9 when the form is maximized.
                    var buttonPaddingOffset = (HeaderHeight - 16) / 2;
                    if (_Control.WindowState == FormWindowState.Maximized)
                        bgg.DrawIcon(_Control.Icon, new Rectangle(buttonPaddingOffset + 4, buttonPaddingOffset + 4, 16, 16));
                    else
                        bgg.DrawIcon(_Control.Icon, new Rectangle(buttonPaddingOffset, buttonPaddingOffset, 16, 16));
                }

                if (!String.IsNullOrEmpty(_Control.Text))
                {
                    // The measured width of this short sample string is the smallest width the
                    // title may be given.
                    var textSize = bgg.MeasureString("ayF", _Control.Font);
                    var origin = new PointF(_Control.ShowIcon ? 30 : 5, 0);
                    // For a form 400 pixels wide the header is 398 wide, so with an icon the title
                    // gets 398 - 60 - 30 = 308 pixels; with document text it gets 308 / 2 + 30 =
                    // 184.
                    var width = Math.Max(textSize.Width, nonClientRect.Width - 60 - origin.X); // Don't allow the string to be too small
                    if (!string.IsNullOrEmpty(_Control.DocumentText))
                    {
                        width = width / 2; // Allow enough space for the document text
                        width += 30;
                    }
                    var rectangle = new Rectangle((int)origin.X, (int)origin.Y, (int)width, HeaderHeight);
                    DrawText(bgg, _Control.Text, rectangle, ContentAlignment.MiddleLeft, 
                        active ? ColorTable.TitleBarText : ColorTable.InactiveTitleBarText,
                        _Control.Font);
                }

                // The document text starts right after the measured title width, prefixed with a
                // dash, and keeps 60 pixels clear on the right for the buttons.
                if (!String.IsNullOrEmpty(_Control.DocumentText))
                {
                    var textSize = bgg.MeasureString(_Control.Text, _Control.Font);
                    var origin = new PointF(_Control.ShowIcon ? 30 + textSize.Width : 5 + textSize.Width, 0);
                    var width = nonClientRect.Width - 60 - origin.X;
                    var rectangle = new Rectangle((int)origin.X, (int)origin.Y, (int)width, HeaderHeight);
                    DrawText(bgg, "- " + _Control.DocumentText, rectangle, ContentAlignment.MiddleLeft,
                        active ? ColorTable.TitleBarApplicationText : ColorTable.InactiveTitleBarText,
                        _Control.Font);
                }

                // The buttons are drawn after the text, so they cover any text that runs under
                // them.
                DrawCloseButton(bgg);
                if (_Control.MaximizeBox)
                    DrawMaximizeButton(bgg);
                if (_Control.MinimizeBox)
                    DrawMinimizeButton(bgg);

                // The buffer is rendered and disposed before the frame bars are drawn directly on
                // g, so the two stages do not overlap.
                bg.Render(g);
                bg.Dispose();

                // The side bars start below the header. Each bar is _Border - 1 thick because the
                // outline drawn next takes the outermost pixel.
                using (var frameBrush = new SolidBrush(active ? ColorTable.ActiveWindowFrameBackground : ColorTable.InactiveWindowFrameBackground))
                {
                    // Left wind bar
                    g.FillRectangle(frameBrush, new Rectangle(1, HeaderHeight, _Border - 1, rect.Height));

                    // Right wind bar
                    g.FillRectangle(frameBrush, new Rectangle(_Control.Width - _Border, HeaderHeight, _Border - 1, rect.Height));

                    // Bottom wind bar
                    g.FillRectangle(frameBrush, new Rectangle(1, _Control.Height - _Border, _Control.Width - (_Border - 2), _Border - 1));
                }

                // The outline is drawn after the bars so it lies on top of their outer edges.
                using (var p = new Pen(active ? ColorTable.ActiveWindowFrameBorder : ColorTable.InactiveWindowFrameBorder))
                {
                    if (_RoundedEdges)
                    {
                        var old = g.SmoothingMode;
                        var path = GetFormPath(new Rectangle(Point.Empty, new Size(rect.Width - 1, rect.Height - 1)));
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.DrawPath(p, path);
                        g.SmoothingMode = old;
                        path.Dispose();
                    }
                    else
                    {
                        g.DrawLine(p, 0, 0, 0, _Control.Height);
                        g.DrawLine(p, rect.Width - 1, 0, rect.Width - 1, _Control.Height);
                        g.DrawLine(p, 0, 0, _Control.Width, 0);
                        g.DrawLine(p, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
                    }
                }

                m.Result = new IntPtr(1);
            }
            catch
            {
                m.Result = new IntPtr(0);
            }
            finally
            {
                // The Graphics made from the DC is disposed before the DC is released, since it
                // draws through that DC.
                if (g != null)
                    g.Dispose();
                if (hdc != IntPtr.Zero)
                    NativeMethods.ReleaseDC(m.HWnd, hdc);
            }
        }
        /// <summary>
        /// Builds an outline with 8 pixel radius arcs at the two top corners and square bottom
        /// corners; the figure is then closed.
        /// </summary>
        private static GraphicsPath GetFormPath(Rectangle rect)
        {
            var path = new GraphicsPath();
            var radius = 8;
            var diameter = 16;
            var x = rect.Left;
            var y = rect.Top;
            path.AddArc(x - 1, y - 1, (2 * radius), (2 * radius), 180, 90);
            path.AddLine(x + radius, y, rect.Right - 8, 0);
            path.AddArc(rect.Right - diameter, y - 1, diameter, diameter, -90, 90);
            path.AddLine(rect.Right, 8, rect.Right, rect.Bottom);
            path.AddLine(rect.Right, rect.Bottom, 0, rect.Bottom);
            path.AddLine(x, rect.Bottom, x, y + radius);
            path.CloseAllFigures();
            return path;
        }
        /// <summary>
        /// Draws the minimize glyph as a two-pixel bar in the glyph gradient with a one-pixel
        /// highlight line just below it. Nothing is drawn while the display rectangle has zero
        /// width or height.
        /// </summary>
        void DrawMinimizeButton(Graphics graphics)
        {
            if (_Control.DisplayRectangle.Width == 0 || _Control.DisplayRectangle.Height == 0)
                return;

            var rect = GetMinimizeButtonRectangle();

            if (_MinimizeHover)
                DrawSystemButtonHighlight(rect, graphics, 1, 0);

            using (var b = new LinearGradientBrush(rect, ColorTable.SystemGlyph1, ColorTable.SystemGlyph2, 90.0f))
            using (var p = new Pen(b))
            {
                // In a 20 pixel button the bar spans x offsets 7 to 13 and sits 6 and 5 pixels
                // above the bottom.
                graphics.DrawLine(p, rect.Left + 7, rect.Bottom - 6, rect.Right - 7, rect.Bottom - 6);
                graphics.DrawLine(p, rect.Left + 7, rect.Bottom - 5, rect.Right - 7, rect.Bottom - 5);
            }

            using (var p = new Pen(ColorTable.SystemGlyphHighlight))
                graphics.DrawLine(p, rect.Left + 7, rect.Bottom - 4, rect.Right - 7, rect.Bottom - 4);
        }
        /// <summary>
        /// Draws two overlapping boxes while the form is maximized and a single box otherwise, each
        /// in the glyph gradient with highlight lines beneath.
        /// </summary>
        void DrawMaximizeButton(Graphics graphics)
        {
            if (_Control.DisplayRectangle.Width == 0 || _Control.DisplayRectangle.Height == 0)
                return;

            var rect = GetMaximizeButtonRectangle();

            if (_MaximizeHover)
                DrawSystemButtonHighlight(rect, graphics, 1, 0);

            if (_Control.WindowState == FormWindowState.Maximized)
            {
                using (var b = new LinearGradientBrush(rect, ColorTable.SystemGlyph1, ColorTable.SystemGlyph2, 90.0f))
                using (var p = new Pen(b))
                {
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 6, rect.Right - 8, rect.Bottom - 6);
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 6, rect.Left + 6, rect.Top + 9);
                    graphics.DrawLine(p, rect.Right - 8, rect.Bottom - 6, rect.Right - 8, rect.Top + 9);
                    graphics.DrawLine(p, rect.Left + 6, rect.Top + 9, rect.Right - 8, rect.Top + 9);
                    graphics.DrawLine(p, rect.Left + 6, rect.Top + 10, rect.Right - 8, rect.Top + 10);
                    graphics.DrawLine(p, rect.Left + 8, rect.Top + 8, rect.Left + 8, rect.Top + 6);
                    graphics.DrawLine(p, rect.Left + 8, rect.Top + 6, rect.Right - 6, rect.Top + 6);
                    graphics.DrawLine(p, rect.Left + 8, rect.Top + 7, rect.Right - 6, rect.Top + 7);
                    graphics.DrawLine(p, rect.Right - 6, rect.Top + 7, rect.Right - 6, rect.Bottom - 9);
                    graphics.DrawLine(p, rect.Right - 6, rect.Bottom - 9, rect.Right - 8, rect.Bottom - 9);
                }

                using (var p = new Pen(ColorTable.SystemGlyphHighlight))
                {
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 5, rect.Right - 8, rect.Bottom - 5);
                    graphics.DrawLine(p, rect.Right - 7, rect.Bottom - 8, rect.Right - 6, rect.Bottom - 8);
                }
            }
            else
            {
                using (var b = new LinearGradientBrush(rect, ColorTable.SystemGlyph1, ColorTable.SystemGlyph2, 90.0f))
                using (var p = new Pen(b))
                {
                    graphics.DrawLine(p, rect.Left + 6, rect.Top + 9, rect.Right - 6, rect.Top + 9);
                    graphics.DrawLine(p, rect.Left + 6, rect.Top + 10, rect.Right - 6, rect.Top + 10);
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 9, rect.Right - 6, rect.Bottom - 9);
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 9, rect.Left + 6, rect.Bottom - 5);
                    graphics.DrawLine(p, rect.Right - 6, rect.Bottom - 9, rect.Right - 6, rect.Bottom - 5);
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 5, rect.Right - 6, rect.Bottom - 5);
                }

                using (var p = new Pen(ColorTable.SystemGlyphHighlight))
                {
                    graphics.DrawLine(p, rect.Left + 7, rect.Bottom - 8, rect.Right - 7, rect.Bottom - 8);
                    graphics.DrawLine(p, rect.Left + 6, rect.Bottom - 4, rect.Right - 6, rect.Bottom - 4);
                }
            }
        }
        /// <summary>
        /// Draws an X three pixels thick from three parallel diagonals in each direction, then
        /// highlight strokes under its feet.
        /// </summary>
        void DrawCloseButton(Graphics graphics)
        {
            if (_Control.DisplayRectangle.Width == 0 || _Control.DisplayRectangle.Height == 0)
                return;

            var rect = GetCloseButtonRectangle();

            if (_CloseHover)
                DrawSystemButtonHighlight(rect, graphics, 1, 0);

            using (var b = new LinearGradientBrush(rect, ColorTable.SystemGlyph1, ColorTable.SystemGlyph2, 90.0f))
            using (var p = new Pen(b))
            {
                graphics.DrawLine(p, rect.Left + 6, rect.Top + 7, rect.Right - 8, rect.Bottom - 6);
                graphics.DrawLine(p, rect.Left + 7, rect.Top + 7, rect.Right - 7, rect.Bottom - 6);
                graphics.DrawLine(p, rect.Left + 8, rect.Top + 7, rect.Right - 6, rect.Bottom - 6);
                graphics.DrawLine(p, rect.Right - 8, rect.Top + 7, rect.Left + 6, rect.Bottom - 6);
                graphics.DrawLine(p, rect.Right - 7, rect.Top + 7, rect.Left + 7, rect.Bottom - 6);
                graphics.DrawLine(p, rect.Right - 6, rect.Top + 7, rect.Left + 8, rect.Bottom - 6);
            }

            using (var p = new Pen(ColorTable.SystemGlyphHighlight))
            {
                graphics.DrawLine(p, rect.Left + 5, rect.Bottom - 5, rect.Left + 8, rect.Bottom - 5);
                graphics.DrawLine(p, rect.Right - 8, rect.Bottom - 5, rect.Right - 5, rect.Bottom - 5);
                graphics.DrawLine(p, rect.Left + 8, rect.Bottom - 5, rect.Left + 10, rect.Bottom - 7);
            }
        }
        /// <summary>
        /// Paints a glossy button background: an outer border, a gradient fill split at mid height,
        /// an inner border, an elliptical glow and an optional pushed tint. highlightOpacity
        /// multiplies colour alphas, so it must keep each product within 255 or Color.FromArgb
        /// throws.
        /// </summary>
        private void DrawSystemButtonHighlight(Rectangle rectangle, Graphics graphics, int highlightOpacity, int pushOpacity)
        {
            var old = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            using (var p = new Pen(Color.FromArgb(ColorTable.SystemButtonBorder.A * highlightOpacity, ColorTable.SystemButtonBorder)))
#pragma warning disable 612, 618
                graphics.DrawPolygon(p, GetPointsFromRectangle(rectangle));
#pragma warning restore 612, 618

            // Shrinking by one pixel keeps the fill and the inner border inside the outer border.
            rectangle.Inflate(-1, -1);

            var borderColor = Color.FromArgb(ColorTable.SystemButtonBorder.A * highlightOpacity, ColorTable.SystemButtonBorder);
            var highlightColor = Color.FromArgb(ColorTable.SystemButtonHighlight.A * highlightOpacity, ColorTable.SystemButtonHighlight);
            using (var b = new LinearGradientBrush(rectangle, borderColor, highlightColor, LinearGradientMode.Vertical))
            {
                // The repeated position 0.45 makes a hard step: the top part blends from 0.7 to
                // 0.4 toward the highlight colour, and the bottom part restarts at the border
                // colour and blends to 0.2.
                var blend = new Blend(4);
                blend.Positions[0] = 0.0f;
                blend.Factors[0] = 0.7f;
                blend.Positions[1] = 0.45f;
                blend.Factors[1] = 0.4f;
                blend.Positions[2] = 0.45f;
                blend.Factors[2] = 0.0f;
                blend.Positions[3] = 1.0f;
                blend.Factors[3] = 0.2f;
                b.Blend = blend;

                graphics.FillRectangle(b, rectangle);
            }

            using (var p = new Pen(Color.FromArgb(ColorTable.SystemButtonHighlight.A * highlightOpacity, ColorTable.SystemButtonHighlight)))
#pragma warning disable 612, 618
                graphics.DrawPolygon(p, GetPointsFromRectangle(rectangle));
#pragma warning restore 612, 618
        

            // A radial glow over the button, fading from 35% of the highlight alpha at the centre
            // to fully transparent at the ellipse edge.
            using (var path = new GraphicsPath())
            {
                path.AddEllipse(rectangle);

                using (var b = new PathGradientBrush(path))
                {
                    b.CenterColor = Color.FromArgb((int)(ColorTable.SystemButtonHighlight.A * 0.35 * highlightOpacity), ColorTable.SystemButtonHighlight);
                    b.SurroundColors = new[] { Color.FromArgb(0, 255, 255, 255) };
                    var blend = new Blend(3);
                    blend.Positions[0] = 0.0f;
                    blend.Factors[0] = 0.0f;
                    blend.Positions[1] = 0.5f;
                    blend.Factors[1] = 0.8f;
                    blend.Positions[2] = 1.0f;
                    blend.Factors[2] = 1.0f;
                    b.Blend = blend;

                    graphics.FillRectangle(b, rectangle);
                }
            }

            // The pushed tint adds 50 alpha per step of pushOpacity, so values above 5 would push
            // alpha over 255; the callers here pass 0, so it is skipped.
            if (pushOpacity != 0)
            {
                using (var b = new SolidBrush(Color.FromArgb(50 * pushOpacity, ColorTable.SystemButtonPushed)))
                    graphics.FillRectangle(b, rectangle);
            }

            // Restores the caller's smoothing mode so later glyph lines are not anti-aliased.
            graphics.SmoothingMode = old;
        }
        /// <summary>
        /// Answers WM_NCCALCSIZE so the client area is the window rectangle minus the custom frame.
        /// It always returns true.
        /// </summary>
        private Boolean OnNonClientCalculateSize(ref Message m)
        {
            IntPtr trueValue = new IntPtr(1);
            IntPtr falseValue = new IntPtr(0);

            // With wParam FALSE the rectangle is written back unchanged, so the client area covers
            // the whole proposed window rectangle.
            if (m.WParam == falseValue)
            {
                // When wParam is FALSE, lParam points to a RECT structure. On entry,
                // the structure contains the proposed window rectangle for the window.
                // On exit, the structure should contain the screen coordinates of the
                // corresponding window client area.
                var bounds = (NativeMethods.RECT)m.GetLParam(typeof(NativeMethods.RECT));
                Marshal.StructureToPtr(bounds, m.LParam, false);
            }
            else if (m.WParam == trueValue)
            {
                // When wParam is TRUE, lParam points to an NCCALCSIZE_PARAMS structure
                var p = (NativeMethods.NCCALCSIZE_PARAMS)m.GetLParam(typeof(NativeMethods.NCCALCSIZE_PARAMS));
                // With a proposed rectangle at (100, 100) sized 800 by 600, a border of 4 and a
                // header of 27, the client rectangle becomes (104, 128) sized 792 by 568, leaving
                // one extra row for the header separator.
                var r = p.rectProposed.Rect;
                r.Width -= _Border * 2;
                r.Height -= _Border + HeaderHeight + 1;
                r.X += _Border;
                r.Y += HeaderHeight + 1;
                p.rectProposed = NativeMethods.RECT.FromRectangle(r);
                // The last argument frees the old contents of the structure in unmanaged memory
                // before the new values are written.
                Marshal.StructureToPtr(p, m.LParam, true);
            }

            return true;
        }
        /// <summary>
        /// Maps a screen point to a resize edge or corner code written into m.Result. It returns
        /// false for points outside the form, for fixed dialogs and for the interior, leaving those
        /// to the default procedure.
        /// </summary>
        private Boolean OnNonClientHitTest(ref Message m)
        {
            var hitTest = false;

            var point = NativeMethods.GetPointFromLPARAM((int)m.LParam);
            if (!_Control.Bounds.Contains(point) || _Control.FormBorderStyle == FormBorderStyle.FixedDialog)
                return hitTest;
            hitTest = true;

            // Distances from each form edge, all in screen pixels, since for a top-level form both
            // the point and Bounds use screen coordinates.
            var bottom = _Control.Bottom - point.Y; // bottom
            var right = _Control.Right - point.X;   // right
            var left = point.X - _Control.Left;       // left
            var top = point.Y - _Control.Top;     // top
            // The bottom and top bands take precedence over the sides; within a band, being within
            // _Border of a side gives the corner code.
            if (bottom <= _Border)
            {
                if (left <= _Border)
                    m.Result = (IntPtr)NativeMethods.HitTest.HTBOTTOMLEFT;
                else if (right <= _Border)
                    m.Result = (IntPtr)NativeMethods.HitTest.HTBOTTOMRIGHT;
                else if (bottom <= _Border * 1.5)
                    m.Result = (IntPtr)NativeMethods.HitTest.HTBOTTOM;
                else
                    return false;
            }
            else if (top <= _Border)
            {
                if (left <= _Border)
                    m.Result = (IntPtr)NativeMethods.HitTest.HTTOPLEFT;
                else if (right <= _Border)
                    m.Result = (IntPtr)NativeMethods.HitTest.HTTOPRIGHT;
                else if (top <= _Border * 1.5)
                    m.Result = (IntPtr)NativeMethods.HitTest.HTTOP;
                else
                    m.Result = (IntPtr)NativeMethods.HitTest.HTCAPTION;
            }
            else if (left <= _Border * 1.5)
            {
                m.Result = (IntPtr)NativeMethods.HitTest.HTLEFT;
            }
            else if (right <= _Border * 1.5)
            {
                m.Result = (IntPtr)NativeMethods.HitTest.HTRIGHT;
            }
            else
                return false;

            return hitTest;
        }
        /// <summary>
        /// Handles caption button clicks first, in the order minimize, maximize and close, then
        /// starts a resize from an edge. A maximized form cannot be resized this way.
        /// </summary>
        private Boolean OnNonClientLeftButtonDown(ref Message m)
        {
            var handled = false;

            // The point is passed through PointToWindow before it is compared with the button
            // rectangles.
            var point = PointToWindow(new Point(m.LParam.ToInt32()));

            if (GetMinimizeButtonRectangle().Contains(point) && _Control.MinimizeBox)
            {
                _Control.WindowState = FormWindowState.Minimized;
                return true;
            }

            if (GetMaximizeButtonRectangle().Contains(point) && _Control.MaximizeBox)
            {
                _Control.WindowState = _Control.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
                // Maximizing or restoring changes the window size, so the hover flags are cleared
                // and both the frame and the client area are repainted.
                _MinimizeHover = _MaximizeHover = false;
                FullInvalidate(true);
                return true;
            }

            if (GetCloseButtonRectangle().Contains(point))
            {
                _Control.Close();
                return true;
            }

            if (_Control.WindowState == FormWindowState.Maximized)
                return handled;

            // For WM_NCLBUTTONDOWN, wParam holds the hit-test code produced earlier by
            // WM_NCHITTEST.
            var wParam = (NativeMethods.HitTest)(int)m.WParam;
            int command;
            switch (wParam)
            {
                case NativeMethods.HitTest.HTLEFT:
                    command = 1; // left
                    break;
                case NativeMethods.HitTest.HTRIGHT:
                    command = 2; // right
                    break;
                case NativeMethods.HitTest.HTTOP:
                    command = 3; // top
                    break;
                case NativeMethods.HitTest.HTTOPLEFT:
                    command = 4; // top left
                    break;
                case NativeMethods.HitTest.HTTOPRIGHT:
                    command = 5; // top right
                    break;
                case NativeMethods.HitTest.HTBOTTOM:
                    command = 6; // bottom
                    break;
                case NativeMethods.HitTest.HTBOTTOMLEFT:
                    command = 7; // left bottom
                    break;
                case NativeMethods.HitTest.HTBOTTOMRIGHT:
                    command = 8; // bottom right
                    break;
                default:
                    return false;
            }

            // 0xF000 is the system size command; OR-ing the edge number from the switch into its
            // low bits starts the size loop from that edge or corner.
            NativeMethods.SendMessage(m.HWnd, (int)NativeMethods.Msg.WM_SYSCOMMAND, 0xF000 | command, m.LParam);
            return true;
        }
        /// <summary>
        /// Recomputes which caption button lies under the pointer and repaints the frame only when
        /// a hover flag actually changes.
        /// </summary>
        private void OnNonClientMouseMove(Point point)
        {
            var windowPoint = PointToWindow(point);

            var minimizeHover = GetMinimizeButtonRectangle().Contains(windowPoint);
            var maximizeHover = GetMaximizeButtonRectangle().Contains(windowPoint);
            var closeHover = GetCloseButtonRectangle().Contains(windowPoint);

            // Minimize and maximize hover only change when that box is enabled, so disabled
            // buttons never show a highlight. One move can trigger up to three repaints.
            if (_MinimizeHover != minimizeHover && _Control.MinimizeBox)
            {
                _MinimizeHover = minimizeHover;
                FullInvalidate(false);
            }
            if (_MaximizeHover != maximizeHover && _Control.MaximizeBox)
            {
                _MaximizeHover = maximizeHover;
                FullInvalidate(false);
            }
            if (_CloseHover != closeHover)
            {
                _CloseHover = closeHover;
                FullInvalidate(false);
            }
        }
        /// <summary>
        /// Limits the maximized size to the working area of the monitor under the window, so a
        /// maximized form does not cover the taskbar. The maximized position is left unchanged.
        /// Returns false, so the form still adds its minimum and maximum size.
        /// </summary>
        private static Boolean OnGetMinMaxInfo(ref Message m)
        {
            NativeMethods.RECT windowRect = new NativeMethods.RECT();
            if (NativeMethods.GetWindowRect(m.HWnd, ref windowRect))
            {
                var minMax = (NativeMethods.MINMAXINFO)Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.MINMAXINFO));
                // The working area leaves out the taskbar: on a 1920 by 1080 monitor with a 40
                // pixel taskbar at the bottom, the maximized size becomes 1920 by 1040.
                var screen = Screen.FromRectangle((Rectangle)windowRect);
                if (screen != null)
                {
                    var bounds = screen.WorkingArea;
                    minMax.ptMaxSize = new NativeMethods.POINT(bounds.Width, bounds.Height);
                    Marshal.StructureToPtr(minMax, m.LParam, false);
                }
            }

            return false;
        }
        /// <summary>
        /// Sets the resize or arrow cursor for the frame from the hit-test code. A maximized form
        /// returns false, so the default procedure picks the cursor.
        /// </summary>
        private Boolean OnSetCursor(ref Message m)
        {
            var handled = false;

            if (_Control.WindowState == FormWindowState.Maximized)
                return handled;

            // For WM_SETCURSOR the low word of LParam holds the hit-test code.
            switch ((NativeMethods.HitTest)NativeMethods.LOW_ORDER((int)m.LParam))
            {
                case NativeMethods.HitTest.HTLEFT:
                case NativeMethods.HitTest.HTRIGHT:
                    NativeMethods.SetCursor(Cursors.SizeWE.Handle);
                    break;
                case NativeMethods.HitTest.HTTOP:
                case NativeMethods.HitTest.HTBOTTOM:
                    NativeMethods.SetCursor(Cursors.SizeNS.Handle);
                    break;
                case NativeMethods.HitTest.HTTOPRIGHT:
                case NativeMethods.HitTest.HTBOTTOMLEFT:
                    NativeMethods.SetCursor(Cursors.SizeNESW.Handle);
                    break;
                case NativeMethods.HitTest.HTTOPLEFT:
                case NativeMethods.HitTest.HTBOTTOMRIGHT:
                    NativeMethods.SetCursor(Cursors.SizeNWSE.Handle);
                    break;
                case NativeMethods.HitTest.HTCAPTION:
                    NativeMethods.SetCursor(Cursors.Default.Handle);
                    break;
                case NativeMethods.HitTest.HTCLIENT:
                    // The client area and the controls on it keep their own cursors.
                    return handled;
                default:
                    NativeMethods.SetCursor(Cursors.Default.Handle);
                    break;
            }

            // The frame's cursor is set here, so the default procedure need not set it again.
            return true;
        }
        /// <summary>
        /// Sends WM_NCPAINT synchronously, so BeforeWndProc repaints the frame before this returns;
        /// the client area is invalidated only on request.
        /// </summary>
        void FullInvalidate(bool includeClientArea)
        {
            var hwnd = _Control.Handle;
            NativeMethods.SendMessage(_Control.Handle, (int)NativeMethods.Msg.WM_NCPAINT, 0, 0);

            if (includeClientArea)
                _Control.Invalidate();
        }

        /// <summary>
        /// The frame counts as active when the form is the application's active form or the last
        /// WM_NCACTIVATE reported it active.
        /// </summary>
        bool IsActiveWindow
        {
            get { return (Form.ActiveForm == _Control) || _IsActive; }
        }
        /// <summary>
        /// Applies either the rounded region built from GetFormPath or a full rectangle matching
        /// the form's current size.
        /// </summary>
        private void UpdateRegion()
        {
            if (_RoundedEdges)
            {
                var r = new Rectangle(Point.Empty, _Control.Size);
                _Control.Region = GetFormRegion(r);
            }
            else
            {
                // Reset the window region    
                var r = new Rectangle(Point.Empty, _Control.Size);
                _Control.Region = new Region(r);
            }
        }

        /// <summary>
        /// Returns null only if no path was built; the path is disposed once the region has been
        /// made from it.
        /// </summary>
        private Region GetFormRegion(Rectangle rect)
        {
            Region r = null;
            var path = GetFormPath(rect);
            if (path != null)
            {
                r = new Region(path);
                path.Dispose();
            }
            return r;
        }

        /// <summary>
        /// True only under Windows 6 or later with visual styles on; in that case the handlers
        /// above leave the system frame alone.
        /// </summary>
        private Boolean IsVistaStyleEnabled
        {
            get { return Environment.OSVersion.Version.Major >= 6 && IsVisualStylesEnabled; }
        }

        /// <summary>
        /// Turns the adjusted ContentAlignment into TextFormatFlags and draws with TextRenderer.
        /// Every case adds WordEllipsis, and RightToLeft is added when the control's RightToLeft is
        /// Yes.
        /// </summary>
        private void DrawText(Graphics g, String text, Rectangle rectangle, ContentAlignment alignment,
            Color foreColor, Font font)
        {
            var adjustedAlignment = GetAdjustedTextAlignment(alignment);
            TextFormatFlags flags;

            if (adjustedAlignment == ContentAlignment.TopLeft)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.MiddleLeft)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.BottomLeft)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.TopCenter)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.MiddleCenter)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.BottomCenter)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.TopRight)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
            }
            else if (adjustedAlignment == ContentAlignment.MiddleRight)
            {
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            }
            else
            {
                // This branch covers BottomRight and any other value that is not matched above.
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
            }

            TextRenderer.DrawText(g, text, font, rectangle, foreColor, flags);
        }
    }
}

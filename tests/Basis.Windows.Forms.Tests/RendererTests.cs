/*
 * Checks the renderer layer: switching StyleManager between Default and Blue and the redecoration
 * that follows, the provider's choice of decorator, the control lister, the library's own Form
 * (the unqualified Form here) and the painting and layout of panels, bars, strips and small
 * buttons. StyleManager keeps its style in static fields shared by all tests, so the constructor
 * and Dispose, run around every test, return it to Default. Switch tries the public setter and,
 * when that is refused, writes _Style and _Provider and calls InvalidateDecorations itself. Paint
 * renders a control by invoking its protected paint methods into a bitmap so pixels can be
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;
using Xunit;
using Blue = Basis.Windows.Forms.Renderer.Blue;
using Default = Basis.Windows.Forms.Renderer.Default;

namespace Basis.Windows.Forms.Tests
{
    /// <summary>
    /// Style switching, the control lister, the themed form, panels, bars, strips and small
    /// buttons. Every test starts and ends in the Default style.
    /// </summary>
    public class RendererTests : IDisposable
    {
        /// <summary>
        /// Static is included because StyleManager's fields and methods read here are static.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        public RendererTests()
        {
            Switch(StyleManager.Styles.Default);
        }

        public void Dispose()
        {
            Switch(StyleManager.Styles.Default);
        }

        /// <summary>
        /// Switches the style. The Style setter keeps Default where there is no entry assembly (the
        /// designer, a test host), so there the setter's own steps are taken by hand.
        /// </summary>
        private static void Switch(StyleManager.Styles style)
        {
            StyleManager.Style = style;
            // The setter took the value, so the manual steps below are not needed.
            if (StyleManager.Style == style)
                return;
            // These three steps stand in for the setter's: _Style gets the new value first, then
            // GetProvider builds the provider stored in _Provider, then every registered control
            // is redecorated.
            typeof(StyleManager).GetField("_Style", Any).SetValue(null, style);
            typeof(StyleManager).GetField("_Provider", Any).SetValue(null, typeof(StyleManager).GetMethod("GetProvider", Any).Invoke(null, null));
            typeof(StyleManager).GetMethod("InvalidateDecorations", Any).Invoke(null, null);
        }

        /// <summary>
        /// Throws InvalidCastException for a control that does not implement IDecorated.
        /// </summary>
        private static Renderer.Decorator Dec(Control control)
            => ((IDecorated)control).Decorator;

        private static void Call(object target, string method, object arg)
        {
            // The overload is picked by the argument's runtime type, which lets the tests call
            // protected handlers such as OnPaint, OnMouseDown or OnClick without real input.
            target.GetType().GetMethod(method, Any, null, new[] { arg.GetType() }, null).Invoke(target, new[] { arg });
        }

        private static object StyleField(string name)
            => typeof(StyleManager).GetField(name, Any).GetValue(null);

        /// <summary>Paints the control's client area through its own paint path into a bitmap.</summary>
        private static Bitmap Paint(Control control)
        {
            // Each side is at least 1 because a Bitmap cannot be created with a zero width or
            // height, as a not-yet-laid-out control can have.
            var bitmap = new Bitmap(Math.Max(1, control.ClientSize.Width), Math.Max(1, control.ClientSize.Height));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // One set of event arguments serves both calls, so the background and the
                // foreground land in the same bitmap in the order a real paint uses.
                var e = new PaintEventArgs(g, control.ClientRectangle);
                Call(control, "OnPaintBackground", e);
                Call(control, "OnPaint", e);
            }
            return bitmap;
        }

        private static System.Windows.Forms.Form Host(params Control[] controls)
        {
            // The caller owns the returned form and disposes it, which also disposes the hosted
            // controls.
            var form = new System.Windows.Forms.Form { Size = new Size(500, 400) };
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void StyleSwitchRedecoratesLiveControlsAndSwitchesBack()
        {
            // A fresh Blue colour table gives the expected colours to compare against.
            var blueTable = new Blue.ColorTable();
            var form = new Form { Size = new Size(400, 300) };
            using (form)
            {
                var caption = new CaptionPanel { Text = "Title", Dock = DockStyle.Top };
                var split = new SplitContainer { Dock = DockStyle.Fill };
                form.Controls.Add(split);
                form.Controls.Add(caption);
                form.Show();
                Application.DoEvents();
                // A pixel three rows down the middle of the caption is sampled under Default so
                // the round trip can be checked against it.
                int defaultPixel = Paint(caption).GetPixel(caption.Width / 2, 3).ToArgb();
                Assert.Null(Dec(form));
                // The refusal of the setter is only checked where there is no entry assembly.
                if (Assembly.GetEntryAssembly() == null)
                {
                    // Without an entry assembly (the designer) the setter keeps Default.
                    StyleManager.Style = StyleManager.Styles.Blue;
                    Assert.Equal(StyleManager.Styles.Default, StyleManager.Style);
                }

                Switch(StyleManager.Styles.Blue);

                Assert.IsType<Blue.CaptionPanelDecorator>(Dec(caption));
                // Undecorated under Default, the form is still registered, so the switch reaches it.
                Assert.IsType<Blue.FormDecorator>(Dec(form));
                Assert.IsType<Blue.ToolbarRenderer>(ToolStripManager.Renderer);
                // Under Blue the split container's back colour takes the table's
                // ToolStripGradientMiddle.
                Assert.Equal(blueTable.ToolStripGradientMiddle.ToArgb(), split.BackColor.ToArgb());
                Assert.NotEqual(defaultPixel, Paint(caption).GetPixel(caption.Width / 2, 3).ToArgb());

                Switch(StyleManager.Styles.Default);

                Assert.IsType<Default.CaptionPanelDecorator>(Dec(caption));
                Assert.Null(Dec(form));
                Assert.IsNotType<Blue.ToolbarRenderer>(ToolStripManager.Renderer);
                // Switching back restores a decorator on the caption, drops the form's decorator
                // and the Blue toolbar renderer, and repaints the caption pixel exactly as before.
                Assert.NotEqual(blueTable.ToolStripGradientMiddle.ToArgb(), split.BackColor.ToArgb());
                Assert.Equal(defaultPixel, Paint(caption).GetPixel(caption.Width / 2, 3).ToArgb());
            }
            // Disposing a control without decorator unregisters it.
            Assert.DoesNotContain(form, (List<IDecorated>)StyleField("_Controls"));
        }

        [Theory]
        [InlineData(typeof(EmbedButton), typeof(Blue.EmbedButtonDecorator))]
        [InlineData(typeof(DropDownButton), typeof(Blue.DropDownButtonDecorator))]
        [InlineData(typeof(FastStartStrip), typeof(Default.FastStartStripDecorator))]
        [InlineData(typeof(TextBox), typeof(Blue.EmbedControlHostDecorator))]
        public void BlueProviderPicksTheDecoratorOfTheMostDerivedType(Type control, Type decorator)
        {
            // The theory names, per control type, the decorator the Blue provider must choose;
            // FastStartStrip still gets the Default decorator under Blue.
            Switch(StyleManager.Styles.Blue);
            // The second argument to CreateInstance allows a non-public parameterless constructor.
            using (var instance = (Control)Activator.CreateInstance(control, true))
                Assert.IsType(decorator, Dec(instance));
        }

        [Fact]
        public void ControlListerListsDecoratedControlsAndFollowsRegistration()
        {
            // Each read pumps messages first so the lister has caught up, then keeps only the rows
            // for Line controls.
            Func<ListViewItem[]> rows = () =>
            {
                Application.DoEvents();
                return ((System.Windows.Forms.Form)StyleField("_Form")).Controls.OfType<System.Windows.Forms.ListView>()
                    .Single().Items.Cast<ListViewItem>().Where(i => i.Text == typeof(Line).FullName).ToArray();
            };
            // The environment variable turns the lister on; _IsDevelopment is reset to null before
            // and after so the variable set here is read again rather than a value already held.
            Environment.SetEnvironmentVariable("ShowControlLister", "True");
            typeof(StyleManager).GetField("_IsDevelopment", Any).SetValue(null, null);
            try
            {
                typeof(StyleManager).GetMethod("ShowForm", Any).Invoke(null, null);
                int before = rows().Length;
                var line = new Line();
                // Creating one Line adds exactly one row, whose third column names the Default
                // line decorator.
                Assert.Equal(before + 1, rows().Length);
                Assert.EndsWith("Default.LineDecorator", rows().Last().SubItems[2].Text);

                // The switch hands the lister the new registry.
                Switch(StyleManager.Styles.Blue);
                Assert.EndsWith("Blue.LineDecorator", rows().Last().SubItems[2].Text);

                // Disposing the line removes its row, so the count returns to where it started.
                line.Dispose();
                Assert.Equal(before, rows().Length);

                ((System.Windows.Forms.Form)StyleField("_Form")).Close();
                // With the lister closed, creating and disposing a Line must still not throw.
                new Line().Dispose();
            }
            finally
            {
                // The finally block undoes the variable, the flag and the lister form so later
                // tests start without a lister.
                Environment.SetEnvironmentVariable("ShowControlLister", null);
                typeof(StyleManager).GetField("_IsDevelopment", Any).SetValue(null, null);
                ((System.Windows.Forms.Form)StyleField("_Form"))?.Dispose();
                typeof(StyleManager).GetField("_Form", Any).SetValue(null, null);
            }
        }

        [Fact]
        public void FormShowCentresOnItsOwnerAndKeepsItsBorderStyles()
        {
            using (var owner = new System.Windows.Forms.Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(100, 100, 800, 600) })
            using (var child = new Form { StartPosition = FormStartPosition.CenterParent, Size = new Size(400, 300) })
            using (var lonely = new Form { StartPosition = FormStartPosition.CenterParent })
            {
                owner.Show();
                child.Show(owner);
                // Centred on an owner at (100, 100) sized 800×600, a 400×300 child lands at (100 +
                // 400/2, 100 + 300/2) = (300, 250), and its start position is then Manual.
                Assert.Equal(new Point(300, 250), child.Location);
                Assert.Equal(FormStartPosition.Manual, child.StartPosition);

                // Without an owner, CenterParent turns into CenterScreen.
                lonely.Show(null);
                Assert.Equal(FormStartPosition.CenterScreen, lonely.StartPosition);

                // None is not kept: the form reports Sizable instead, while FixedDialog is kept as
                // set.
                child.FormBorderStyle = FormBorderStyle.None;
                Assert.Equal(FormBorderStyle.Sizable, child.FormBorderStyle);
                child.FormBorderStyle = FormBorderStyle.FixedDialog;
                Assert.Equal(FormBorderStyle.FixedDialog, child.FormBorderStyle);
            }
        }

        [Fact]
        public void FormShowCentresOnTheFormOfAControlOwner()
        {
            using (var owner = new System.Windows.Forms.Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(100, 100, 800, 600) })
            using (var child = new Form { StartPosition = FormStartPosition.CenterParent, Size = new Size(400, 300) })
            {
                var panel = new Panel();
                owner.Controls.Add(panel);
                owner.Show();
                // Given a panel as owner, the child centres on the panel's form, giving the same
                // (300, 250) as above.
                child.Show(panel);
                Assert.Equal(new Point(300, 250), child.Location);
            }
        }

        [Fact]
        public void BlueFormPaintsTheClientGradientAndLeavesTheFrameToTheSystemOffWindows()
        {
            Switch(StyleManager.Styles.Blue);
            var table = new Blue.ColorTable();
            using (var form = new Form { Size = new Size(300, 200), Text = "Blue", DocumentText = "doc" })
            {
                form.Show();
                Application.DoEvents();
                using (Bitmap bitmap = Paint(form))
                {
                    // The top row of the client area has the gradient's middle colour and the
                    // bottom row a different one, so the background is a gradient rather than a
                    // flat fill.
                    Assert.Equal(table.ToolStripGradientMiddle.ToArgb(), bitmap.GetPixel(5, 0).ToArgb());
                    Assert.NotEqual(bitmap.GetPixel(5, 0), bitmap.GetPixel(5, bitmap.Height - 1));
                }
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    // A hit test on the top edge would otherwise be answered as a resize border.
                    var m = Message.Create(form.Handle, 0x0084, IntPtr.Zero, (IntPtr)(((form.Top + 1) << 16) | (form.Left + 50)));
                    Assert.False(Dec(form).BeforeWndProc(ref m));
                }
            }
        }

        [Theory]
        [InlineData(StyleManager.Styles.Default)]
        [InlineData(StyleManager.Styles.Blue)]
        public void PanelsAndBarsPaintAndKeepTheirRules(StyleManager.Styles style)
        {
            Switch(style);
            // The expected border is the Blue table's frame border under Blue and ControlDark
            // under Default.
            Color border = style == StyleManager.Styles.Blue ? new Blue.ColorTable().ActiveWindowFrameBorder : SystemColors.ControlDark;
            var caption = new CaptionPanel { Text = "Caption", BorderSides = Border3DSide.Bottom };
            var description = new DescriptionPanel { Text = "Banner", Icon = SystemIcons.Information };
            var bar = new SeparationBar { IsCollapsable = true, Collapsed = true };
            var line = new Line { Text = "Line" };
            var controls = new Control[] { caption, description, bar, line, new Splitter { BorderSides = Border3DSide.All },
                new SplitContainer(), new BackgroundPanel(), new ButtonList() };
            using (Host(controls))
            {
                bar.Height = 50;
                line.Height = 50;
                description.Height = 10;
                // Each control keeps its own size rule: the collapsed bar clamps 50 to 20, the
                // line sizes to its font height, and the description panel raises 10 to 55.
                Assert.Equal(20, bar.Height);
                Assert.Equal(line.Font.Height, line.Height);
                Assert.Equal(55, description.Height);
                Assert.True(caption.Font.Bold);
                using (Bitmap bitmap = Paint(caption))
                {
                    // With only the bottom side bordered, the caption's last row has the border
                    // colour and its first row does not.
                    Assert.Equal(border.ToArgb(), bitmap.GetPixel(caption.Width / 2, caption.Height - 1).ToArgb());
                    Assert.NotEqual(border.ToArgb(), bitmap.GetPixel(caption.Width / 2, 0).ToArgb());
                }
                // Every control, including those not checked above, is painted once so each paint
                // path runs under both styles.
                foreach (Control control in controls)
                    Paint(control).Dispose();
            }
        }

        [Fact]
        public void BackgroundPanelTakesItsPaddingFromTheStyleUnlessOverridden()
        {
            var free = new BackgroundPanel();
            var fixedPadding = new BackgroundPanel { OverridePadding = Padding.Empty };
            using (Host(free, fixedPadding))
            {
                // Without an override the padding comes from the style, 1 on every side under both
                // Default and Blue.
                Assert.Equal(new Padding(1), free.Padding);
                Switch(StyleManager.Styles.Blue);
                Assert.Equal(new Padding(1), free.Padding);
                Assert.Equal(Padding.Empty, fixedPadding.Padding);
                // Under Blue the panel paints its edge column in the table's EditorBorder colour.
                Assert.Equal(new Blue.ColorTable().EditorBorder.ToArgb(), Paint(free).GetPixel(0, 5).ToArgb());
            }
        }

        [Fact]
        public void FastStartStripStacksItsItemsAndDrawsItsBorderSides()
        {
            var strip = new FastStartStrip { BorderSides = Border3DSide.Left };
            strip.Items.Add(new ToolStripButton(new Bitmap(16, 16)) { DisplayStyle = ToolStripItemDisplayStyle.Image });
            strip.Items.Add(new ToolStripButton(new Bitmap(16, 16)) { DisplayStyle = ToolStripItemDisplayStyle.Image, Checked = true });
            using (Host(strip))
            {
                // The strip docks right at a width of 24 pixels.
                Assert.Equal(DockStyle.Right, strip.Dock);
                Assert.Equal(24, strip.Width);
                Rectangle area = strip.DisplayRectangle, first = strip.Items[0].Bounds, second = strip.Items[1].Bounds;
                // Items are centred across the display area and stacked from its top, the second
                // starting at the first's bottom.
                Assert.Equal(new Point(area.Left + (area.Width - first.Width) / 2, area.Top), first.Location);
                Assert.Equal(new Point(area.Left + (area.Width - second.Width) / 2, first.Bottom), second.Location);
                using (Bitmap bitmap = Paint(strip))
                {
                    // Only the left side is bordered, so ControlDark appears in the first column
                    // and not in the last.
                    Assert.Equal(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(0, strip.Height - 5).ToArgb());
                    Assert.NotEqual(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(strip.Width - 1, strip.Height - 5).ToArgb());
                }
                strip.Scale(new SizeF(1.5f, 1.5f));
                // Scaling by 1.5 gives an image size of 24×24, which is 1.5 times 16×16.
                Assert.Equal(new Size(24, 24), strip.ImageScalingSize);
            }
        }

        [Fact]
        public void DocumentStripLaysItsItemsOutFromBothEndsInOneRow()
        {
            var strip = new DocumentStrip { Dock = DockStyle.Bottom };
            var left = new ToolStripButton("Left");
            strip.Items.Add(left);
            strip.Items.Add(new ToolStripButton("Right") { Alignment = ToolStripItemAlignment.Right });
            using (Host(strip))
            {
                Rectangle area = strip.DisplayRectangle;
                Assert.Equal(24, strip.Height);
                // Left-aligned items start at the display area's left edge; right-aligned ones run
                // leftwards from its right edge, each ending where the previous one begins.
                Assert.Equal(area.Left, left.Bounds.Left);
                var right = strip.Items.Cast<ToolStripItem>().Where(i => i.Alignment == ToolStripItemAlignment.Right).ToList();
                Assert.Equal(area.Right, right[0].Bounds.Right);
                for (int i = 1; i < right.Count; i++)
                    Assert.Equal(right[i - 1].Bounds.Left, right[i].Bounds.Right);
                // Every item, from either end, is centred vertically in the single 24-pixel row.
                foreach (ToolStripItem item in strip.Items)
                    Assert.Equal(area.Top + (area.Height - item.Height) / 2, item.Bounds.Top);
                Paint(strip).Dispose();
            }
        }

        [Fact]
        public void SmallButtonsTrackTheirStates()
        {
            var spin = new SpinButton { Size = new Size(17, 20) };
            var embed = new EmbedButton();
            var drop = new DropDownButton { ContextMenuStrip = new ContextMenuStrip() };
            drop.ContextMenuStrip.Items.Add("Item");
            using (Host(spin, embed, drop))
            {
                var clicks = new List<string>();
                spin.UpClick += delegate { clicks.Add("up"); };
                spin.DownClick += delegate { clicks.Add("down"); };
                // In a 17×20 spin button, y = 3 lies in the upper half and y = 15 in the lower;
                // each mouse-down raises its click, so the log holds up then down after just two
                // presses.
                Call(spin, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 3, 0));
                Assert.True(spin.IsPressedUp && !spin.IsPressedDown);
                Call(spin, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 3, 0));
                Call(spin, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 15, 0));
                Assert.True(spin.IsPressedDown && !spin.IsPressedUp);
                Assert.Equal(new[] { "up", "down" }, clicks);

                Call(embed, "OnMouseEnter", EventArgs.Empty);
                Call(embed, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Assert.True(embed.IsHovered && embed.IsPressed);
                // Leaving the button clears both the hover and the pressed state.
                Call(embed, "OnMouseLeave", EventArgs.Empty);
                Assert.False(embed.IsHovered || embed.IsPressed);

                // Clicking the drop-down button opens its ContextMenuStrip.
                drop.PerformClick();
                Assert.True(drop.ContextMenuStrip.Visible);
                drop.ContextMenuStrip.Close();
            }
        }

        [Fact]
        public void ButtonListStacksItemsInOrderAndReportsClicks()
        {
            var list = new ButtonList();
            ButtonListItem a = new ButtonListItem { Text = "A" }, b = new ButtonListItem { Text = "B" }, c = new ButtonListItem { Text = "C" };
            list.Items.Add(a);
            list.Items.Add(c);
            // Inserting B at index 1 puts it between A and C, and the layout stacks the items from
            // top 0, each at the previous one's bottom.
            list.Items.Insert(1, b);
            using (Host(list))
            {
                Assert.Equal(new[] { 0, a.Bottom, b.Bottom }, new[] { a.Top, b.Top, c.Top });
                ButtonListItem clicked = null;
                list.ItemClick += (s, e) => clicked = e.Item;
                // An item's own click is reported by the list through ItemClick with that item.
                Call(b, "OnClick", EventArgs.Empty);
                Assert.Same(b, clicked);

                list.Items.Remove(b);
                // After removal and a layout pass, B is no longer a child control and C moves up
                // to A's bottom.
                list.PerformLayout();
                Assert.DoesNotContain(b, list.Controls.Cast<Control>());
                Assert.Equal(a.Bottom, c.Top);
            }
        }

        [Theory]
        [InlineData(StyleManager.Styles.Default)]
        [InlineData(StyleManager.Styles.Blue)]
        public void NavigatorButtonBelowTheFirstDrawsItsBottomRightIconOnItself(StyleManager.Styles style)
        {
            Switch(style);
            var icon = new Bitmap(24, 24);
            using (Graphics g = Graphics.FromImage(icon))
                g.Clear(Color.Red);
            // The button sits at y = 60, below the first row, with a solid red 24-pixel icon
            // aligned to its bottom right and no text.
            var button = new Navigator.NavigatorButton { Image = icon, ImageAlign = ContentAlignment.BottomRight, Text = "", Bounds = new Rectangle(0, 60, 200, 32) };
            using (Host(new Panel { Size = new Size(200, 100), Controls = { button } }))
            using (Bitmap bitmap = Paint(button))
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(button.Width - 12, button.Height - 12).ToArgb());
        }

        [Fact]
        public void BlueHorizontalSplitContainerCentresItsGrip()
        {
            Switch(StyleManager.Styles.Blue);
            var split = new SplitContainer { Orientation = Orientation.Horizontal, Dock = DockStyle.Fill };
            using (Host(split))
            using (Bitmap bitmap = Paint(split))
            {
                // The middle row of the horizontal splitter, 9 pixels left of the centre, must
                // differ from the back colour, so a grip is drawn there.
                int y = split.SplitterRectangle.Top + split.SplitterRectangle.Height / 2;
                Assert.NotEqual(split.BackColor.ToArgb(), bitmap.GetPixel(split.Width / 2 - 9, y).ToArgb());
            }
        }

        [Fact]
        public void BlueDecoratorsOfOtherControlsDisposeAndLeaveTheirCursors()
        {
            // A Blue decorator built directly on a plain control must construct and dispose
            // without error.
            using (var control = new Control())
                new Blue.DataGridViewDecorator(control, new Blue.ColorTable()).Dispose();

            Switch(StyleManager.Styles.Blue);
            using (var form = new Form())
            {
                // WM_SETCURSOR over the client area (HTCLIENT) is left to the control under the mouse.
                var m = Message.Create(form.Handle, 0x0020, form.Handle, (IntPtr)1);
                // OnSetCursor returns false here, leaving the cursor to the control under the
                // mouse.
                Assert.False((bool)typeof(Blue.FormDecorator).GetMethod("OnSetCursor", Any).Invoke(Dec(form), new object[] { m }));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DropDownGlyphForHiddenTabsAddsTheBar(bool blue)
        {
            using (var control = new Control())
            {
                // Both the base decorator and the Blue one are checked with the same pixel rules.
                Renderer.Decorator decorator = blue ? new Blue.Decorator(control, new Blue.ColorTable()) : new Renderer.Decorator(control);
                var plain = (Bitmap)decorator.GetDropDownGlyph(DropDownGlyps.Normal);
                var withBar = (Bitmap)decorator.GetDropDownGlyph(DropDownGlyps.NormalWithUnvisible);
                // At (8, 4) the plain glyph is transparent and the hidden-tabs glyph is not, which
                // is the added bar; at (8, 10) the plain glyph is opaque.
                Assert.Equal(0, plain.GetPixel(8, 4).A);
                Assert.NotEqual(0, withBar.GetPixel(8, 4).A);
                Assert.NotEqual(0, plain.GetPixel(8, 10).A);
            }
        }
    }
}

/*
 * Exercises the tab strip, the expandable group box, the document zoom strip, the track bar item,
 * the embedded-control host, the help callers and DefaultUserControl on real shown forms. Show
 * places a control on a 500×400 form and calls Pump, which processes messages ten times with short
 * sleeps so that layout and focus settle. Call uses reflection to invoke protected handlers such
 * as OnMouseDown and so simulate input. Type sends real key events through the X11 XTest library,
 * so that test needs an X display. The strip and box builders log each event as a token, checked
 * in order: "?-", "?+" and "?x" for before-deselect, before-select and before-close, and "-", "+"
 * and "x" for the matching after-events, each followed by the page text or group key and its
 * index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Basis.Tools;
using Basis.Windows.Forms.DocumentFooter;
using Basis.Windows.Forms.GroupBox;
using Basis.Windows.Forms.Help;
using Basis.Windows.Forms.TabStrip;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class TabStripTests
    {
        private static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Takes the first instance method, public or not, with the given name and argument count.
        /// Where overloads share a count, the arguments must fit whichever one comes first.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        private static System.Windows.Forms.Form Show(Control control)
        {
            var form = new System.Windows.Forms.Form { Width = 500, Height = 400 };
            form.Controls.Add(control);
            form.Show();
            Pump();
            return form;
        }

        private static TabStrip.TabStrip NewTabStrip(List<string> log, params string[] texts)
        {
            // Both the close button and the new-page button are shown, because the tests click
            // them.
            var ts = new TabStrip.TabStrip { Dock = DockStyle.Fill, ShowCloseButton = true, ShowNewPageButton = true };
            foreach (var text in texts)
                ts.TabPages.Add(new TabStripPage { Text = text });
            ts.BeforePageDeselecting += (s, e) => log.Add("?-" + e.Page.Text + e.Index);
            ts.BeforePageSelecting += (s, e) => log.Add("?+" + e.Page.Text + e.Index);
            ts.BeforePageClosing += (s, e) => log.Add("?x" + e.Page.Text + e.Index);
            ts.AfterPageDeselected += (s, e) => log.Add("-" + e.Page.Text + e.Index);
            ts.AfterPageSelected += (s, e) => log.Add("+" + e.Page.Text + e.Index);
            ts.AfterPageClosed += (s, e) => log.Add("x" + e.Page.Text + e.Index);
            // "i" marks a change of selected index, and "new" marks a click on the new-page
            // button.
            ts.AfterSelectedIndexChanged += (s, e) => log.Add("i");
            ts.AfterNewPageClicked += (s, e) => log.Add("new");
            return ts;
        }

        [Fact]
        public void TabStripSelectsClosesAndCreatesPages()
        {
            var log = new List<string>();
            var ts = NewTabStrip(log, "A", "B", "C");
            using (Show(ts))
            {
                // A freshly shown strip has its first page selected.
                Assert.Same(ts.TabPages[0], ts.SelectedTab);
                ts.TabPages[1].Item.PerformClick();
                Assert.Equal(1, ts.SelectedIndex);
                // Only the selected page is visible, and it fills the strip's DisplayRectangle.
                Assert.Equal(new[] { false, true, false }, ts.TabPages.Cast<TabStripPage>().Select(p => p.Visible));
                Assert.True(((ToolStripButton)ts.TabPages[1].Item).Checked);
                Assert.False(((ToolStripButton)ts.TabPages[0].Item).Checked);
                Assert.Equal(ts.DisplayRectangle, ts.TabPages[1].Bounds);

                // The close button's Enabled state follows Closable on the selected page.
                ts.SelectedTab.Closable = false;
                Assert.False(ts.CloseButton.Enabled);
                ts.SelectedTab.Closable = true;
                Assert.True(ts.CloseButton.Enabled);

                ts.CloseButton.PerformClick();
                ts.NewButton.PerformClick();
                // Selecting B logs the before-pair, the after-pair and "i". Closing B gives
                // "?xB1", then selects C while it still sits at index 2, and logs "xB1" only after
                // that. The closed page raises no deselect events. "new" only raises the event and
                // adds no page.
                Assert.Equal(new[] { "?-A0", "?+B1", "-A0", "+B1", "i", "?xB1", "?+C2", "+C2", "i", "xB1", "new" }, log);
                Assert.Equal(new[] { "A", "C" }, ts.TabPages.Cast<TabStripPage>().Select(p => p.Text));
                Assert.Same(ts.TabPages[1], ts.SelectedTab);
                // Closing removes the page's item from the strip as well.
                Assert.DoesNotContain(ts.Strip.Items.Cast<ToolStripItem>(), i => (string)i.Text == "B");
            }
        }

        [Fact]
        public void DropDownListsEveryPageAndSelectsTheClickedOne()
        {
            var ts = NewTabStrip(new List<string>(), "A", "B", "C");
            ts.TabPages[2].ToolTipText = "Third page";
            using (Show(ts))
            {
                ts.DropDownButton.PerformClick();
                // The drop-down menu lives in the private field _ContextMenu, which is read by
                // reflection.
                var menu = (ContextMenuStrip)typeof(TabStrip.TabStrip).GetField("_ContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ts);
                // A menu entry shows the page's ToolTipText when one is set, and its Text
                // otherwise.
                Assert.Equal(new[] { "A", "B", "Third page" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                menu.Items[2].PerformClick();
                Assert.Equal(2, ts.SelectedIndex);
            }
        }

        [Fact]
        public void RightClickOnTabOpensThePageMenu()
        {
            var ts = NewTabStrip(new List<string>(), "A", "B");
            var menu = new ContextMenuStrip();
            menu.Items.Add("Close");
            ts.TabPages[1].ContextMenuStrip = menu;
            using (Show(ts))
            {
                // A right mouse-down on the tab item opens the page's own ContextMenuStrip.
                Call(ts.TabPages[1].Item, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.True(menu.Visible);
                menu.Close();
            }
        }

        /// <summary>
        /// Xlib and XTest entry points that Type uses to inject keystrokes at the X server level.
        /// </summary>
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern uint XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revert, IntPtr time);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, UIntPtr delay);

        /// <summary>Types the keys as a user would (XTest), so that ModifierKeys holds Control.</summary>
        private static void Type(System.Windows.Forms.Form form, params int[] keysyms)
        {
            // A zero name opens the display named by the DISPLAY environment variable.
            var display = XOpenDisplay(IntPtr.Zero);
            // Gives the form's window the input focus, so that the faked keys reach this form.
            XSetInputFocus(display, form.Handle, 1, IntPtr.Zero);
            // All keys are pressed in the given order, then released in reverse order. Modifiers
            // given first, such as Control, stay down while the last key goes down.
            foreach (var press in new[] { true, false })
                foreach (var keysym in press ? keysyms : Enumerable.Reverse(keysyms))
                    XTestFakeKeyEvent(display, XKeysymToKeycode(display, (IntPtr)keysym), press, UIntPtr.Zero);
            XCloseDisplay(display);
            // Lets WinForms process the key messages before the caller asserts.
            Pump();
        }

        [Fact]
        public void CtrlTabCyclesThePagesWhileFocusIsInside()
        {
            const int Control = 0xffe3, Shift = 0xffe1, Tab = 0xff09;
            var ts = NewTabStrip(new List<string>(), "A", "B", "C");
            var box = new System.Windows.Forms.TextBox();
            ts.TabPages[0].Controls.Add(box);
            using (var form = Show(ts))
            {
                box.Focus();
                // Ctrl+Tab from page A, index 0, selects B, index 1.
                Type(form, Control, Tab);
                Assert.Equal(1, ts.SelectedIndex);
                // The text box moves onto page B, so the focus stays inside the visible page for
                // the next keys.
                ts.TabPages[1].Controls.Add(box);
                box.Focus();
                Type(form, Control, Shift, Tab);
                Type(form, Control, Shift, Tab);
                // Ctrl+Shift+Tab twice from index 1 goes to 0, then wraps around to 2.
                Assert.Equal(2, ts.SelectedIndex);
            }
        }

        [Theory]
        [InlineData("?-")]
        [InlineData("?+")]
        public void CancelledBeforeEventKeepsTheSelection(string cancelled)
        {
            var log = new List<string>();
            var ts = NewTabStrip(log, "A", "B");
            // These handlers run after the logging ones and cancel either the deselect step or the
            // select step.
            ts.BeforePageDeselecting += (s, e) => e.Cancel = cancelled == "?-";
            ts.BeforePageSelecting += (s, e) => e.Cancel = cancelled == "?+";
            using (Show(ts))
            {
                ts.SelectedIndex = 1;
                Assert.Same(ts.TabPages[0], ts.SelectedTab);
                Assert.True(ts.TabPages[0].Visible);
                Assert.False(ts.TabPages[1].Visible);
                // Only "?" tokens are logged: a cancelled before-event stops every after-event.
                Assert.DoesNotContain(log, l => !l.StartsWith("?"));
            }
        }

        [Fact]
        public void CancelledClosingKeepsThePage()
        {
            var log = new List<string>();
            var ts = NewTabStrip(log, "A", "B");
            ts.BeforePageClosing += (s, e) => e.Cancel = true;
            using (Show(ts))
            {
                // The close button targets the selected page A, so "?xA0" is the only entry
                // logged.
                ts.CloseButton.PerformClick();
                Assert.Equal(2, ts.TabPages.Count);
                Assert.Equal(new[] { "?xA0" }, log);
            }
        }

        [Fact]
        public void RemovingAPageKeepsOrMovesTheSelection()
        {
            var ts = NewTabStrip(new List<string>(), "A", "B", "C");
            using (Show(ts))
            {
                ts.SelectedIndex = 2;
                // Removing a page before the selection keeps C selected, even though its index
                // drops from 2 to 1.
                ts.TabPages.Remove(ts.TabPages[0]);
                Assert.Equal("C", ts.SelectedTab.Text);
                // Removing the selected C moves the selection to the remaining B and makes B
                // visible.
                ts.TabPages.RemoveAt(1);
                Assert.Equal("B", ts.SelectedTab.Text);
                Assert.True(ts.SelectedTab.Visible);
            }
        }

        [Fact]
        public void ClearEmptiesTheStripButKeepsItsButtons()
        {
            var ts = NewTabStrip(new List<string>(), "A", "B");
            using (Show(ts))
            {
                ts.TabPages.Clear();
                Assert.Null(ts.SelectedTab);
                Assert.Equal(-1, ts.SelectedIndex);
                // After Clear, only the strip remains as a child control, since the pages were
                // child controls.
                Assert.Equal(new Control[] { ts.Strip }, ts.Controls.Cast<Control>());
                // Compared by Name because the order of the items in the strip is not asserted.
                Assert.Equal(new[] { ts.NewButton, ts.CloseButton, ts.DropDownButton }.OrderBy(b => b.Name), ts.Strip.Items.Cast<ToolStripItem>().OrderBy(b => b.Name));
                Assert.False(ts.CloseButton.Enabled);
                Assert.False(ts.DropDownButton.Enabled);
                // The first page added to an empty strip becomes the selected one.
                ts.TabPages.Add(new TabStripPage { Text = "D" });
                Assert.Equal("D", ts.SelectedTab.Text);
            }
        }

        [Fact]
        public void DesignerDropsADeletedPageAndDeletesThePagesWithTheStrip()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface(typeof(UserControl)))
            {
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var ts = (TabStrip.TabStrip)host.CreateComponent(typeof(TabStrip.TabStrip));
                ((Control)host.RootComponent).Controls.Add(ts);
                // The first designer verb is invoked twice. The check after the first page is
                // destroyed shows exactly two pages result.
                host.GetDesigner(ts).Verbs[0].Invoke();
                host.GetDesigner(ts).Verbs[0].Invoke();
                TabStripPage kept = ts.TabPages[1];

                // Destroying a page through the designer host removes it from TabPages.
                host.DestroyComponent(ts.TabPages[0]);
                Assert.Equal(new[] { kept }, ts.TabPages.Cast<TabStripPage>());

                // Destroying the strip also destroys its pages, so the kept page loses its Site.
                host.DestroyComponent(ts);
                Assert.Null(kept.Site);
                Assert.Empty(ts.TabPages);
            }
        }

        private static ExpandableGroupBox NewBox(List<string> log, params string[] keys)
        {
            // Same token scheme as the tab strip, keyed by Group.Key. No before-close or
            // after-deselect handler is attached.
            var box = new ExpandableGroupBox { Dock = DockStyle.Top, ShowCloseButton = true };
            foreach (var key in keys)
                box.Groups.Add(new GroupPanel(key, key));
            box.BeforeGroupDeselecting += (s, e) => log.Add("?-" + e.Group.Key + e.Index);
            box.BeforeGroupSelecting += (s, e) => log.Add("?+" + e.Group.Key + e.Index);
            box.AfterGroupSelected += (s, e) => log.Add("+" + e.Group.Key + e.Index);
            box.AfterGroupClosed += (s, e) => log.Add("x" + e.Group.Key + e.Index);
            return box;
        }

        [Theory]
        [InlineData(ExpandableGroubBoxDirections.Horizontal)]
        [InlineData(ExpandableGroubBoxDirections.Vertical)]
        public void GroupBoxCollapsesToTheStripAndRemembersItsExpandedSize(ExpandableGroubBoxDirections direction)
        {
            var box = NewBox(new List<string>(), "One", "Two");
            // Undocked, so the test can set Size directly.
            box.Dock = DockStyle.None;
            box.Direction = direction;
            using (Show(box))
            {
                var horizontal = direction == ExpandableGroubBoxDirections.Horizontal;
                Func<int> size = () => horizontal ? box.Height : box.Width;
                var collapsed = size();
                // Collapsed, the box is as tall or as wide as its strip plus padding across its
                // direction. The horizontal case is one pixel less.
                Assert.Equal(horizontal ? box.Strip.Height + box.Padding.Vertical - 1 : box.Strip.Height + box.Padding.Horizontal, collapsed);
                int changes = 0;
                box.ExpansionStateChanged += (s, e) => changes++;
                box.ExpandButton.PerformClick();
                Assert.True(box.Expanded);
                Assert.True(box.CurrentGroup.Visible);
                // Setting a size while expanded is remembered and restored by the next expand.
                box.Size = new Size(170, 160);
                box.Expanded = false;
                Assert.Equal(collapsed, size());
                Assert.False(box.CurrentGroup.Visible);
                box.Expanded = true;
                Assert.Equal(horizontal ? 160 : 170, size());
                // One change each from the expand button, collapsing and expanding again.
                Assert.Equal(3, changes);
            }
        }

        [Fact]
        public void GroupBoxSelectsAndClosesGroups()
        {
            var log = new List<string>();
            var box = NewBox(log, "One", "Two", "Three");
            using (Show(box))
            {
                box.Expanded = true;
                box.Groups[1].Item.PerformClick();
                Assert.Same(box.Groups[1], box.CurrentGroup);
                Assert.True(box.Groups[1].Visible);
                Assert.False(box.Groups[0].Visible);
                box.CurrentGroup.CanClose = false;
                Assert.False(box.CloseButton.Enabled);
                box.CurrentGroup.CanClose = true;
                box.CloseButton.PerformClick();
                // Closing Two selects Three at index 2 before "xTwo1" is logged. Neither step has
                // a logged before-close or deselect entry, because no handler for those is
                // attached.
                Assert.Equal(new[] { "?-One0", "?+Two1", "+Two1", "?+Three2", "+Three2", "xTwo1" }, log);
                Assert.Equal("Three", box.CurrentGroup.Key);
            }
        }

        [Fact]
        public void DraggingAGroupButtonMovesTheGroup()
        {
            var box = NewBox(new List<string>(), "One", "Two", "Three");
            using (Show(box))
            {
                var target = box.Groups[0].Item.Bounds;
                // The drop point lies two pixels inside the first button, converted to screen
                // coordinates as DragEventArgs expects.
                var at = box.Strip.PointToScreen(new Point(target.Left + 2, target.Top + 2));
                var e = new DragEventArgs(new DataObject(box.Groups[2]), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.None);
                Call(box.Strip, "OnDragOver", e);
                // While the drag is over the first button, the strip's DragIndex is 0.
                Assert.Equal(0, box.Strip.DragIndex);
                Call(box.Strip, "OnDragDrop", e);
                Assert.Equal(new[] { "Three", "One", "Two" }, box.Groups.Cast<GroupPanel>().Select(g => g.Key));
                // Only the first three items are compared, because the strip also holds its own
                // buttons after the group items.
                Assert.Equal(new[] { "Three", "One", "Two" }, box.Strip.Items.Cast<ToolStripItem>().Take(3).Select(i => i.Name));
                // Moving a group keeps the current group, which is still One.
                Assert.Equal("One", box.CurrentGroup.Key);
            }
        }

        [Fact]
        public void GroupSelectionFollowsTheRules()
        {
            var log = new List<string>();
            var box = NewBox(log, "One", "Two", "Three", "Four");
            using (Show(box))
            {
                box.SelectedIndex = 2;
                // The box was never expanded, so even the selected group stays hidden.
                Assert.False(box.CurrentGroup.Visible);
                box.Groups.Remove(box.Groups[0]);
                // Removing One, which comes before the selection, keeps Three current.
                Assert.Equal("Three", box.CurrentGroup.Key);
                // The list is now Two, Three, Four, so index 1 is the current Three. Four, which
                // moves into that index, becomes current.
                box.Groups.RemoveAt(1);
                Assert.Equal("Four", box.CurrentGroup.Key);
                // A cancelled before-select leaves the current group unchanged.
                box.BeforeGroupSelecting += (s, e) => e.Cancel = true;
                box.SelectedIndex = 0;
                Assert.Equal("Four", box.CurrentGroup.Key);
                box.Groups.Clear();
                Assert.Null(box.CurrentGroup);
                Assert.Equal(new Control[] { box.Strip }, box.Controls.Cast<Control>());
                Assert.False(box.CloseButton.Enabled);
            }
        }

        [Fact]
        public void DocumentStripReportsUserZoomAndShowsThePercentage()
        {
            var strip = new DocumentStrip { Dock = DockStyle.Bottom };
            int changed = 0;
            strip.ZoomValueChanged += (s, e) => changed++;
            using (Show(strip))
            {
                // Only the image buttons are taken. Index 0 sets whole-page zoom and index 1 sets
                // page-width zoom.
                var buttons = strip.Items.OfType<ToolStripButton>().Where(b => b.Image != null).ToArray();
                buttons[1].PerformClick();
                Assert.Equal(ZoomSettings.PageWidth, strip.ZoomSetting);
                Assert.True(buttons[1].Checked);
                buttons[0].PerformClick();
                Assert.Equal(ZoomSettings.WholePage, strip.ZoomSetting);
                Assert.False(buttons[1].Checked);
                // Moving the track bar switches the setting to Custom.
                strip.Items.OfType<ToolStripTrackBar>().Single().Value = 30;
                Assert.Equal(ZoomSettings.Custom, strip.ZoomSetting);
                Assert.Equal(3, changed);
                // Setting ZoomValue in code updates the percentage text but raises no event, so
                // the count stays at 3.
                strip.ZoomValue = 80;
                Assert.Equal("80%", strip.CustomZoomText);
                Assert.Equal(80, strip.ZoomValue);
                Assert.Equal(3, changed);
            }
        }

        [Fact]
        public void TrackBarItemMovesInStepsWhenTheThumbIsDragged()
        {
            var item = new ToolStripTrackBar { StepWidth = 10 };
            var status = new StatusStrip();
            status.Items.Add(item);
            var senders = new List<object>();
            item.ValueChanged += (s, e) => senders.Add(s);
            using (Show(status))
            {
                // At width 108 the default value 50 and the thumb's left edge coincide.
                item.Control.Width = 108;
                Assert.Equal(50, item.Value);
                Assert.Equal(50, item.Thumb.Left);
                Call(item.Thumb, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 4, 4, 0));
                // A 23-pixel drag from the press point would reach 73, and the value lands on 70,
                // a multiple of the step width.
                Call(item.Thumb, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 27, 4, 0));
                Assert.Equal(70, item.Value);
                Assert.Equal(70, item.Thumb.Left);
                // Out-of-range values are clamped to 100.
                item.Value = 500;
                Assert.Equal(100, item.Value);
                // The sender is the hosted control, not the item, and both the drag and the
                // clamped set raised the event.
                Assert.Equal(new object[] { item.Control, item.Control }, senders);
            }
        }

        [Fact]
        public void TrackBarItemSavesAZeroValueAndResetsToItsStart()
        {
            var item = new ToolStripTrackBar { Value = 0 };
            var value = System.ComponentModel.TypeDescriptor.GetProperties(item)["Value"];
            // A value of 0 differs from the default, so it is still serialized. Reset brings back
            // the default of 50.
            Assert.True(value.ShouldSerializeValue(item));
            value.ResetValue(item);
            Assert.Equal(50, item.Value);
        }

        [Fact]
        public void DialogButtonFlagsCombineWithoutNamingAnotherButton()
        {
            // Combining Ok and Cancel must not set the bit that Apply tests for.
            Assert.False((DialogButtonNames.Ok | DialogButtonNames.Cancel).HasFlag(DialogButtonNames.Apply));
        }

        private class Host : EmbedControlHost
        {
            public readonly System.Windows.Forms.TextBox Inner = new System.Windows.Forms.TextBox();

            public Host()
            {
                // Distinct colors for the default, focused and disabled states, so each state can
                // be told apart in the assertions.
                BackColorDefault = Color.White;
                BackColorFocused = Color.LightYellow;
                BackColorDisabled = Color.Gainsboro;
                EmbeddedControl = Inner;
            }
        }

        [Fact]
        public void EmbedControlHostForwardsEventsAndFollowsItsState()
        {
            var host = new Host();
            var log = new List<string>();
            host.MouseDown += (s, e) => log.Add("down");
            host.GotFocus += (s, e) => log.Add("focus:" + (s == host));
            host.ReadOnlyChanged += (s, e) => log.Add("ro");
            ((Interfaces.ISupportsCaption)host).Caption = "Name";
            var other = new Button();
            using (var form = Show(host))
            {
                // Focus first goes to another button, and the log is cleared, so the later
                // host.Focus is a real focus change with a clean log.
                form.Controls.Add(other);
                other.Focus();
                Pump();
                log.Clear();
                // The inner text box starts with the default color.
                Assert.Equal(Color.White, host.Inner.BackColor);
                Call(host.Inner, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                host.Focus();
                Pump();
                // Focusing the host hands the focus to the embedded text box. GotFocus is still
                // raised with the host as sender, which the "focus:True" entry shows.
                Assert.True(host.Inner.Focused);
                Assert.Equal(Color.LightYellow, host.BackColor);
                host.ReadOnly = true;
                // ReadOnly switches the inner box to the disabled color.
                Assert.Equal(Color.Gainsboro, host.Inner.BackColor);
                host.TabIndex = 7;
                // TabIndex is passed on to the embedded control.
                Assert.Equal(7, host.Inner.TabIndex);
                Assert.Equal(new[] { "down", "focus:True", "ro" }, log);
                Assert.Equal("Name", ((Interfaces.ISupportsCaption)host).Caption);
            }
        }

        [Fact]
        public void WikiHelpValidatesTheAddressAndStartsThePage()
        {
            // A trailing slash, because the help path is used as a prefix for the page address.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(dir);
            var marker = dir + "started";
            // An executable script named like the page address. The marker exists only if ShowHelp
            // starts exactly HelpPath plus "index.php?title=Order" for "//Sales/Order".
            File.WriteAllText(dir + "index.php?title=Order", "#!/bin/sh\ntouch '" + marker + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x '" + dir + "index.php?title=Order'").WaitForExit();
            IHelpCall help = new HelpCallWiki(new TampaSettings { HelpProvider = HelpProviderTypes.Wiki, HelpPath = dir });
            string msg;
            // An address without the leading "//" is rejected with a message naming "//". A group
            // without a child is rejected with a message naming "Childkey".
            Assert.False(help.IsUrlValid("Sales/Order", out msg));
            Assert.Contains("//", msg);
            Assert.False(help.IsUrlValid("//Sales", out msg));
            Assert.Contains("Childkey", msg);
            Assert.True(help.IsUrlValid("//Sales/Order", out msg));
            help.ShowHelp("//Sales/Order");
            // Waits up to 100 × 50 ms, five seconds, for the started process to write the marker.
            for (int i = 0; i < 100 && !File.Exists(marker); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void ChmHelpNeedsTheGroupFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(dir);
            IHelpCall help = new HelpCallChm(new TampaSettings { HelpProvider = HelpProviderTypes.Chm, HelpPath = dir });
            string msg;
            // The address is valid only once the first segment's file, Sales.chm, exists in the
            // help path.
            Assert.False(help.IsUrlValid("//Sales/Order", out msg));
            File.WriteAllText(dir + "Sales.chm", "");
            Assert.True(help.IsUrlValid("//Sales/Order", out msg));
            // Called with a missing page and no assertion: only that it does not throw.
            help.ShowHelp("//Sales/4711");
        }

        [Fact]
        public void DefaultUserControlClearsTheHintsOfItsToolStrips()
        {
            var strip = new ToolStrip();
            // Gets ToolStrip's non-public tooltip through the property named ToolTip, or
            // ToolTipWindow when that name does not exist.
            var tip = (ToolTip)(typeof(System.Windows.Forms.ToolStrip).GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance)
                ?? typeof(System.Windows.Forms.ToolStrip).GetProperty("ToolTipWindow", BindingFlags.NonPublic | BindingFlags.Instance)).GetValue(strip, null);
            tip.SetToolTip(strip, "hint");
            var control = new DefaultUserControl();
            control.Controls.Add(strip);
            using (Show(control))
                Assert.Equal("", tip.GetToolTip(strip));
        }
    }
}

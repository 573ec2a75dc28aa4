/*
 * Exercises the OutlookNavigator in shown forms and on a designer surface: selection and its
 * cancellable before-events, the split between large group buttons and footer icons, collapsing
 * and the pop-up, hidden and reordered groups, the options dialog, designer verbs and group
 * removal. Most tests build their control through Show, which docks a 220-pixel navigator on the
 * left of a 600×500 form and pumps messages so layout has run before any assertion. Private
 * members such as _Caption, _ContextMenu, _CollapsedGroupButton and _Filter are read by reflection
 * through Field. Footer and menu clicks go straight to the owning strip's OnItemClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Basis.Windows.Forms.Navigator;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class NavigatorTests
    {
        /// <summary>
        /// Instance, NonPublic and Public together let Field read private fields and let Click
        /// reach the protected OnItemClicked.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>A shown form with a left-docked navigator holding one group per text.</summary>
        private static OutlookNavigator Show(System.Windows.Forms.Form form, params string[] texts)
        {
            // The size is set before the form is shown, so the navigator's height comes from the
            // 500-pixel form when the first layout runs.
            form.SetBounds(0, 0, 600, 500);
            var nav = new OutlookNavigator { Dock = DockStyle.Left, Width = 220 };
            foreach (string text in texts)
                nav.Groups.Add(new NavigatorGroup { Key = text, Text = text });
            form.Controls.Add(nav);
            form.Show();
            // Pumping pending messages here lets handle creation and docking layout finish before
            // the caller inspects buttons, footer items or bounds.
            Application.DoEvents();
            return nav;
        }

        /// <summary>
        /// GetField returns null when no field has that name, so a misspelt name ends in an
        /// exception on the GetValue call.
        /// </summary>
        private static T Field<T>(object o, string name)
            => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// Footer items are matched to groups by reference through their Tag; First throws if no
        /// footer item carries the group.
        /// </summary>
        private static ToolStripItem Footer(OutlookNavigator nav, NavigatorGroup group)
            => nav.FooterStrip.Items.Cast<ToolStripItem>().First(i => i.Tag == group);

        /// <summary>
        /// Raises the strip's ItemClicked as a mouse click does (Mono lays the right-aligned
        /// footer icons over each other, so a simulated mouse hits the wrong one).
        /// </summary>
        private static void Click(ToolStripItem item)
        {
            item.Owner.GetType().GetMethod("OnItemClicked", Any).Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
        }

        /// <summary>
        /// Gives one flag per group in the Groups collection's order, so the arrays asserted below
        /// line up with the groups' indexes.
        /// </summary>
        private static bool[] LargeShown(OutlookNavigator nav)
            => nav.Groups.Cast<NavigatorGroup>().Select(g => nav.Buttons[g].Visible).ToArray();

        /// <summary>
        /// Available is read rather than Visible because a ToolStripItem's Visible also depends on
        /// its owner being shown, while Available is the item's own setting.
        /// </summary>
        private static bool[] FooterShown(OutlookNavigator nav)
            => nav.Groups.Cast<NavigatorGroup>().Select(g => Footer(nav, g).Available).ToArray();

        [Fact]
        public void ClickOnAGroupButtonSelectsTheGroupAndBeforeEventsCanCancel()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C");
                NavigatorGroup a = nav.Groups[0], c = nav.Groups[2];
                // After Show the first group is already current, so A is the group being left when
                // C is clicked.
                Assert.Same(a, nav.CurrentGroup);
                var log = new List<string>();
                nav.AfterGroupDeselected += (s, e) => log.Add("-" + e.Group.Text);
                nav.AfterGroupSelected += (s, e) => log.Add("+" + e.Group.Text);
                nav.AfterSelectedIndexChanged += (s, e) => log.Add("#" + nav.SelectedIndex);

                nav.Buttons[c].PerformClick();

                // The deselect event of the old group comes before the select event of the new
                // one, and the index change comes last with the new index 2.
                Assert.Equal(new[] { "-A", "+C", "#2" }, log);
                Assert.True(c.Visible && nav.Buttons[c].Checked);
                Assert.False(a.Visible || nav.Buttons[a].Checked);
                Assert.Equal("C", Field<Control>(nav, "_Caption").Text);
                // The shown group fills the navigator's ClientArea.
                Assert.Equal(nav.ClientArea, c.Bounds);

                // Only a selection of A is cancelled, so asking for index 0 keeps C current.
                nav.BeforeGroupSelecting += (s, e) => e.Cancel = e.Group == a;
                nav.SelectedIndex = 0;
                Assert.Same(c, nav.CurrentGroup);
                // Cancelling the deselect of the current group blocks every change, including a
                // move to B, which the selecting handler would let through.
                nav.BeforeGroupDeselecting += (s, e) => e.Cancel = true;
                nav.SelectedIndex = 1;
                Assert.Same(c, nav.CurrentGroup);
            }
        }

        [Fact]
        public void DisplayedButtonsSendTheRestToTheFooterWhereAClickSelects()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C", "D");
                int changed = 0;
                nav.DisplayedButtonsCountChanged += delegate { changed++; };

                // With four groups and two displayed buttons, A and B keep large buttons and C and
                // D move to footer icons, as the two arrays below show.
                nav.DisplayedButtons = 2;

                Assert.True(changed > 0);
                Assert.Equal(new[] { true, true, false, false }, LargeShown(nav));
                Assert.Equal(new[] { false, false, true, true }, FooterShown(nav));
                // Each large button takes 30 pixels, so two of them put the button container's top
                // 60 pixels above the footer strip.
                Assert.Equal(nav.FooterStrip.Top - 2 * 30, nav.ButtonContainer.Top);

                Click(Footer(nav, nav.Groups[3]));
                Assert.Same(nav.Groups[3], nav.CurrentGroup);

                // The item named DropDown opens the private context menu; its first entry raises
                // the displayed count by one, from 2 to 3.
                Click(nav.FooterStrip.Items["DropDown"]);
                var menu = Field<ContextMenuStrip>(nav, "_ContextMenu");
                menu.Items[0].PerformClick();
                menu.Close();
                Assert.Equal(3, nav.DisplayedButtons);

                // Lowering the maximum to 1 leaves only A with a large button, even though three
                // were displayed.
                nav.MaxDisplayedButtons = 1;
                Assert.Equal(new[] { true, false, false, false }, LargeShown(nav));
            }
        }

        [Fact]
        public void CollapseShrinksToTheStripAndExpandRestoresTheWidth()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B");
                int changed = 0;
                nav.CollapseChanged += delegate { changed++; };
                // The collapsed-group button is read before collapsing so its visibility and text
                // can be checked on both sides of the change.
                var strip = Field<Control>(nav, "_CollapsedGroupButton");

                nav.Collapsed = true;

                // Collapsed, the navigator is 35 pixels wide and the collapsed button shows the
                // current group's text in place of the group itself.
                Assert.Equal(35, nav.Width);
                Assert.True(strip.Visible);
                Assert.Equal("A", strip.Text);
                Assert.False(nav.Groups[0].Visible);

                nav.Collapsed = false;

                // Expanding restores the 220-pixel width set in Show; CollapseChanged fired once
                // per change, two in all.
                Assert.Equal(220, nav.Width);
                Assert.False(strip.Visible);
                Assert.True(nav.Groups[0].Visible);
                Assert.Equal(2, changed);
            }
        }

        [Fact]
        public void CollapsedButtonShowsTheGroupInAPopUpUntilCloseOverFlowWindow()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B");
                NavigatorGroup a = nav.Groups[0];
                nav.Collapsed = true;

                // Clicking the collapsed button moves the current group into a separate pop-up
                // parent, 220 pixels wide, where it is visible.
                Field<Button>(nav, "_CollapsedGroupButton").PerformClick();
                Application.DoEvents();

                Assert.NotSame(nav, a.Parent);
                Assert.True(a.Visible);
                Assert.Equal(220, a.Parent.Width);

                // Closing the pop-up puts the group back into the navigator, hidden because the
                // navigator is still collapsed, with its bounds reset to ClientArea.
                nav.CloseOverFlowWindow();

                Assert.Same(nav, a.Parent);
                Assert.False(a.Visible);
                Assert.Equal(nav.ClientArea, a.Bounds);
                // No open form other than the test's own remains, so the pop-up is gone from
                // Application.OpenForms.
                Assert.DoesNotContain(Application.OpenForms.Cast<System.Windows.Forms.Form>(), f => f != form);
            }
        }

        [Fact]
        public void HiddenGroupsLeaveTheStackAndVisibleIndexReorders()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C");
                NavigatorGroup a = nav.Groups[0], b = nav.Groups[1], c = nav.Groups[2];

                // Hiding the current group moves the selection to the next one, B; the two groups
                // left both fit as large buttons, so every footer icon is off.
                a.Hidden = true;

                Assert.Same(b, nav.CurrentGroup);
                Assert.False(a.Visible);
                Assert.Equal(2, nav.DisplayedButtons);
                Assert.Equal(new[] { false, true, true }, LargeShown(nav));
                Assert.Equal(new[] { false, false, false }, FooterShown(nav));

                // The options menu lists every group, checked while shown; a click shows A again.
                Click(nav.FooterStrip.Items["DropDown"]);
                // Item 3 of the context menu is a submenu with one entry per group, named by the
                // group key, checked while that group is shown.
                var sub = (ToolStripMenuItem)Field<ContextMenuStrip>(nav, "_ContextMenu").Items[3];
                Assert.Equal(new[] { false, true, true }, sub.DropDownItems.Cast<ToolStripMenuItem>().Select(i => i.Checked));
                sub.DropDownItems["A"].PerformClick();
                Field<ContextMenuStrip>(nav, "_ContextMenu").Close();
                Assert.False(a.Hidden);

                // Setting C's VisibleIndex to 0 reorders the Groups collection itself, renumbers
                // every group's VisibleIndex and reorders the large buttons in the container.
                c.VisibleIndex = 0;

                Assert.Equal(new[] { c, a, b }, nav.Groups.Cast<NavigatorGroup>());
                Assert.Equal(new[] { 0, 1, 2 }, nav.Groups.Cast<NavigatorGroup>().Select(g => g.VisibleIndex));
                Assert.Equal(new[] { c, a, b }, nav.ButtonContainer.Controls.Cast<NavigatorButton>().Select(x => (NavigatorGroup)x.Tag));
            }
        }

        [Fact]
        public void OptionsDialogHidesAndMovesGroupsOnOk()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C", "D");
                // Three displayed buttons among four groups: A, B and C large, D in the footer
                // before the dialog runs.
                nav.DisplayedButtons = 3;
                NavigatorGroup a = nav.Groups[0], b = nav.Groups[1], c = nav.Groups[2], d = nav.Groups[3];
                // The options dialog is driven from a timer whose ticks arrive while the menu
                // click at Items[2] is still running; each tick checks for the dialog and stops
                // the timer once it has acted.
                var timer = new Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    var dialog = Application.OpenForms.OfType<frmNavigatorOptions>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    timer.Stop();
                    var list = dialog.Controls.OfType<CheckedListBox>().Single();
                    // Unchecking the first entry hides A; selecting index 3 picks D.
                    list.SetItemChecked(0, false);
                    list.SelectedIndex = 3;
                    // The first button, pressed twice, moves D up two places: [A, B, C, D] becomes
                    // [A, B, D, C] and then [A, D, B, C], the order asserted below.
                    dialog.Controls.OfType<Button>().First().PerformClick();
                    dialog.Controls.OfType<Button>().First().PerformClick();
                    ((Button)dialog.AcceptButton).PerformClick();
                };
                timer.Start();

                Click(nav.FooterStrip.Items["DropDown"]);
                Field<ContextMenuStrip>(nav, "_ContextMenu").Items[2].PerformClick();
                timer.Dispose();

                Assert.True(a.Hidden);
                Assert.Equal(new[] { a, d, b, c }, nav.Groups.Cast<NavigatorGroup>());
                // Hiding A leaves two large buttons, at once in the new order.
                Assert.Equal(new[] { false, true, true, false }, LargeShown(nav));
                // A was current before the dialog; hiding it on OK moved the selection elsewhere.
                Assert.NotSame(a, nav.CurrentGroup);
                Assert.False(a.Visible);
            }
        }

        [Fact]
        public void GroupPropertiesShowOnButtonsFooterAndCaption()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B");
                NavigatorGroup a = nav.Groups[0], b = nav.Groups[1];
                var image = new Bitmap(16, 16);

                // Text feeds the large button, the footer tooltip and the caption, since A is
                // current; Image and Checked feed the large button and the footer button.
                a.Text = "Mail";
                b.Image = image;
                b.Checked = true;

                Assert.Equal("Mail", nav.Buttons[a].Text);
                Assert.Equal("Mail", Footer(nav, a).ToolTipText);
                Assert.Equal("Mail", Field<Control>(nav, "_Caption").Text);
                Assert.Same(image, nav.Buttons[b].Image);
                Assert.Same(image, Footer(nav, b).Image);
                Assert.True(nav.Buttons[b].Checked && ((ToolStripButton)Footer(nav, b)).Checked);
            }
        }

        [Fact]
        public void DesignerVerbAddsAGroupAndDeletingTheNavigatorDeletesItsGroups()
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // A navigator created through the designer host is sited, so its designer's verbs
                // are available.
                var nav = (OutlookNavigator)host.CreateComponent(typeof(OutlookNavigator));
                ((Control)host.RootComponent).Controls.Add(nav);

                // The first designer verb adds a group, which also becomes the current group.
                host.GetDesigner(nav).Verbs[0].Invoke();

                NavigatorGroup group = nav.Groups.Cast<NavigatorGroup>().Single();
                Assert.Same(group, nav.CurrentGroup);
                Assert.NotNull(group.Site);
                // The group's converter must convert to InstanceDescriptor, which the designer's
                // code serializer needs to write a constructor call for it.
                Assert.True(TypeDescriptor.GetConverter(group).CanConvertTo(typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)));

                // Destroying the navigator in the designer also destroys its groups: each loses
                // its site, and the collection and selection are emptied.
                host.DestroyComponent(nav);

                Assert.Null(group.Site);
                Assert.Empty(nav.Groups);
                Assert.Null(nav.CurrentGroup);
            }
        }

        /// <summary>
        /// For every listed control type, two instances sit on one design surface and only one of
        /// them is given an item.
        /// </summary>
        [Theory]
        [InlineData(typeof(OutlookNavigator))]
        [InlineData(typeof(ExpandableGroupBox))]
        [InlineData(typeof(ButtonList))]
        [InlineData(typeof(LegendPanel))]
        public void DeletingAnotherControlInTheDesignerKeepsTheItems(Type type)
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var kept = (Control)host.CreateComponent(type);
                var deleted = (Control)host.CreateComponent(type);
                ((Control)host.RootComponent).Controls.AddRange(new[] { kept, deleted });
                var designer = (ComponentDesigner)host.GetDesigner(kept);
                // LegendPanel gets its single item through its Items collection; the other types
                // get theirs from their designer's first verb.
                if (kept is LegendPanel)
                    ((LegendPanel)kept).Items.Add(new Legend.LegendItem("A", Color.Red));
                else
                    designer.Verbs[0].Invoke();

                host.DestroyComponent(deleted);

                // Destroying the other instance must not touch the kept control's items, so its
                // designer still reports exactly one associated component.
                Assert.Single(designer.AssociatedComponents.Cast<object>());
            }
        }

        [Fact]
        public void ClearTakesTheGroupsOffTheNavigator()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B");
                NavigatorGroup a = nav.Groups[0];

                // Clearing detaches every group: no current group, no parent and no large buttons
                // left.
                nav.Groups.Clear();

                Assert.Null(nav.CurrentGroup);
                Assert.Null(a.Parent);
                Assert.Empty(nav.ButtonContainer.Controls);
                // Changing a detached group's text afterwards must not throw.
                a.Text = "Mail";
            }
        }

        [Fact]
        public void ShowingAGroupWhileNoneIsSelectedSelectsIt()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                // No groups at first, and the selecting handler cancels, so the group added next
                // stays unselected.
                var nav = Show(form);
                bool cancel = true;
                nav.BeforeGroupSelecting += (s, e) => e.Cancel = cancel;
                nav.Groups.Add(new NavigatorGroup { Key = "A", Text = "A" });
                NavigatorGroup a = nav.Groups[0];
                Assert.Null(nav.CurrentGroup);
                cancel = false;
                // Hiding and then showing A, with cancelling switched off, makes A current,
                // because no group was selected when it became shown.
                a.Hidden = true;

                a.Hidden = false;

                Assert.Same(a, nav.CurrentGroup);
            }
        }

        [Fact]
        public void NoLimitForMaxDisplayedButtonsKeepsTheButtons()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C");
                // A limit of 3 is set first so the switch to 0 is a real change; 0 then removes
                // the limit and all three large buttons stay.
                nav.MaxDisplayedButtons = 3;

                nav.MaxDisplayedButtons = 0;

                Assert.Equal(3, nav.DisplayedButtons);
                Assert.Equal(new[] { true, true, true }, LargeShown(nav));
            }
        }

        /// <summary>
        /// Removing the current A (index 0) moves the selection to B; removing C (index 2), which
        /// is not current, leaves A selected.
        /// </summary>
        [Theory]
        [InlineData(0, "B")]
        [InlineData(2, "A")]
        public void RemovingAGroupMovesTheSelectionOnlyOffTheRemovedGroup(int index, string current)
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C");
                NavigatorGroup removed = nav.Groups[index];

                nav.Groups.Remove(removed);

                Assert.Equal(current, nav.CurrentGroup.Text);
                Assert.True(nav.CurrentGroup.Visible);
                Assert.Null(removed.Parent);
                Assert.Equal(2, nav.DisplayedButtons);
            }
        }

        [Fact]
        public void RemovalCountsOnlyShownGroupsAsDisplayedButtons()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B", "C");
                // C is hidden first, so after B is removed only A is shown: one displayed button,
                // and C's large button stays hidden.
                nav.Groups[2].Hidden = true;

                nav.Groups.RemoveAt(1);

                Assert.Equal(1, nav.DisplayedButtons);
                Assert.Equal(new[] { true, false }, LargeShown(nav));
            }
        }

        [Fact]
        public void SelectingWhileCollapsedDoesNotShowTheGroupInPlace()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var nav = Show(form, "A", "B");
                nav.Collapsed = true;

                // While collapsed, selecting B leaves the group hidden and only changes the text
                // on the collapsed button.
                nav.SelectedIndex = 1;

                Assert.False(nav.Groups[1].Visible);
                Assert.Equal("B", Field<Control>(nav, "_CollapsedGroupButton").Text);
            }
        }

        [Fact]
        public void MouseFilterServesEveryNavigator()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                // Two navigators share one form, the second docked right, so the filter can be
                // checked against both.
                var first = Show(form, "A");
                var second = new OutlookNavigator { Dock = DockStyle.Right, Width = 220 };
                form.Controls.Add(second);
                Application.DoEvents();
                int entered = 0;
                first.MouseEnter += delegate { entered++; };
                // The cursor is placed over the first navigator while the mouse-move message is
                // addressed to the second one's handle.
                Cursor.Position = first.PointToScreen(new Point(50, 50));

                var filter = Field<IMessageFilter>(second, "_Filter");
                Message move = Message.Create(second.Handle, 0x200, IntPtr.Zero, IntPtr.Zero);
                filter.PreFilterMessage(ref move);

                // Both navigators hold the same filter instance, and that one filter raised
                // MouseEnter on the navigator under the cursor exactly once.
                Assert.Same(filter, Field<IMessageFilter>(first, "_Filter"));
                Assert.Equal(1, entered);
            }
        }
    }
}

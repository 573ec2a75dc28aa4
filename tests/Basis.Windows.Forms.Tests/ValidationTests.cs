/*
 * Exercises the validation, change-monitoring, extended-control, legend and tri-state tree
 * components by hosting them in shown forms and asserting their state after edits. The shared
 * helper Show puts the controls on a new visible form, so they get handles and raise their events.
 * Each test disposes that form with using, which disposes its child controls too. Info reads the
 * ErrorInfo that a ValidationProvider writes onto a control through ISupportsValidation. The last
 * tests check single rules, the rule type converter and the rule designer in isolation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Basis.Windows.Forms.ChangeMonitoring;
using Basis.Windows.Forms.ExtendedControls;
using Basis.Windows.Forms.Legend;
using Basis.Windows.Forms.Validation;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Adds the controls in the given order and shows the form; the caller owns the returned
        /// form and must dispose it to close the window.
        /// </summary>
        private static System.Windows.Forms.Form Show(params Control[] controls)
        {
            var form = new System.Windows.Forms.Form();
            form.Controls.AddRange(controls);
            form.Show();
            return form;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a control that does not implement
        /// ISupportsValidation.
        /// </summary>
        private static ErrorInfo Info(Control control)
            => ((ISupportsValidation)control).ErrorInfo;

        [Fact]
        public void ProviderValidatesRulesCountsByWeightAndRevalidatesOnTextChange()
        {
            var name = new TextBox();
            var code = new TextBox { Text = "abcd" };
            var note = new RichTextBox();
            using (Show(name, code, note))
            {
                // Three fields fail at different weights: name is empty (NotNull at its default
                // weight), code has 4 characters against MaxLength 3 (Warning), and note is empty
                // (Information).
                var provider = new ValidationProvider();
                provider.GetValidationRules(name).Add(new ValidationRuleNotNull());
                provider.GetValidationRules(code).Add(new ValidationRuleLength { MaxLength = 3, Weight = ErrorWeightTypes.Warning });
                provider.GetValidationRules(note).Add(new ValidationRuleNotNull { Weight = ErrorWeightTypes.Information });
                // Counts Validated events, one per validation run, so the test can see that text
                // changes trigger runs of their own.
                int validated = 0;
                provider.Validated += delegate { validated++; };

                provider.Validate();

                Assert.Equal(1, validated);
                Assert.True(Info(name).HasError);
                Assert.Equal(new ValidationRuleNotNull().Description, Info(name).Description);
                Assert.Equal(ErrorWeightTypes.Warning, Info(code).HighestErrorWeight);
                Assert.True(Info(note).HasError);
                // GetErrorCount takes a flags mask: Error alone counts only name (1),
                // Warning|Error adds code (2), and all three weights add note (3).
                Assert.Equal(1, provider.GetErrorCount(ErrorWeightTypes.Error));
                Assert.Equal(2, provider.GetErrorCount(ErrorWeightTypes.Warning | ErrorWeightTypes.Error));
                Assert.Equal(3, provider.GetErrorCount(ErrorWeightTypes.Information | ErrorWeightTypes.Warning | ErrorWeightTypes.Error));

                // Each text assignment revalidates and raises Validated, taking the count from 1
                // to 3. Afterwards name is filled and code has exactly 3 characters, so only
                // note's Information error remains, and the Warning|Error count drops to 0.
                name.Text = "Meier";
                code.Text = "abc";

                Assert.Equal(3, validated);
                Assert.False(Info(name).HasError);
                Assert.Equal(0, provider.GetErrorCount(ErrorWeightTypes.Warning | ErrorWeightTypes.Error));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WorstFailingRuleGivesDescriptionAndWeight(bool errorRuleFirst)
        {
            // "12345" fails both rules: it is longer than MaxLength 3, and as a number it is above
            // MaxValue 10.
            var box = new TextBox { Text = "12345" };
            using (Show(box))
            {
                var provider = new ValidationProvider();
                var rules = new ValidationRuleBase[] { new ValidationRuleLength { MaxLength = 3 }, new ValidationRuleRange { MaxValue = 10, Weight = ErrorWeightTypes.Information } };
                // Enumerable.Reverse only enumerates the array backwards, so rules[0] stays the
                // Length rule in both cases. The Error-weight rule must win over the Information
                // rule whichever was added first.
                foreach (var rule in errorRuleFirst ? rules : Enumerable.Reverse(rules))
                    provider.GetValidationRules(box).Add(rule);

                provider.Validate();

                Assert.Equal(ErrorWeightTypes.Error, Info(box).HighestErrorWeight);
                Assert.Equal(rules[0].Description, Info(box).Description);
            }
        }

        [Fact]
        public void VisualizerListsFaultyFieldWithLabelCaptionAndActivatesIt()
        {
            var box = new TextBox();
            var label = new Label { Text = "Name" };
            var visualizer = new ValidationVisualizer();
            using (Show(label, box, visualizer))
            {
                // Extendee ties the label to the box, and the visualizer takes the field's caption
                // "Name" from it.
                label.Extendee = box;
                var provider = new ValidationProvider();
                provider.GetValidationRules(box).Add(new ValidationRuleNotNull());
                // Assigned before the first Validate: the field has no error yet.
                visualizer.Provider = provider;
                // The menu lists only fields with errors; before the first Validate there are
                // none.
                Assert.Empty(visualizer.ContextMenuStrip.Items);

                provider.Validate();

                // Single throws unless the failing field produced exactly one menu entry, with
                // text formed as caption, " - ", then rule description.
                var item = visualizer.ContextMenuStrip.Items.Cast<ToolStripItem>().Single();
                Assert.Equal("Name - " + new ValidationRuleNotNull().Description, item.Text);
                Control activated = null;
                visualizer.ActivateControl += (s, e) => activated = e.Control;
                // OnItemClicked is protected, so reflection calls it to simulate a menu click; the
                // visualizer answers by raising ActivateControl for the box behind the item.
                typeof(System.Windows.Forms.ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(visualizer.ContextMenuStrip, new object[] { new ToolStripItemClickedEventArgs(item) });
                Assert.Same(box, activated);

                // "x" satisfies NotNull, and the revalidation on text change removes the entry
                // from the menu.
                box.Text = "x";
                Assert.Empty(visualizer.ContextMenuStrip.Items);
            }
        }

        [Fact]
        public void ChangeMonitorTracksEditRevertMarkAndResetAndContainerHighlights()
        {
            var box = new TextBox();
            var check = new CheckBox();
            var container = new ChangeMonitorContainer();
            container.Controls.Add(box);
            container.Controls.Add(check);
            using (Show(container))
            {
                // The container watches the provider and paints itself in SystemColors.Highlight
                // while any monitored child differs from its start value.
                var provider = new ChangeMonitorProvider();
                container.Provider = provider;
                provider.SetMonitor(box, true);
                provider.SetMonitor(check, true);

                box.Text = "a";
                Assert.Equal(new Control[] { box }, provider.ChangedControls);
                Assert.Equal(SystemColors.Highlight, container.BackColor);
                // Returning to the start value undoes the change, and the container's back colour
                // goes back to fully transparent (alpha 0).
                box.Text = "";
                Assert.Empty(provider.ChangedControls);
                Assert.Equal(0, container.BackColor.A);

                check.Checked = true;
                // Marking twice leaves one entry for box, so the list holds just check and box.
                provider.MarkAsChanged(box);
                provider.MarkAsChanged(box);
                Assert.Equal(2, provider.ChangedControls.Count);
                // Editing a marked box back to its start value clears the mark as well, leaving
                // only check.
                box.Text = "b";
                box.Text = "";
                Assert.Equal(new Control[] { check }, provider.ChangedControls);

                // Reset takes the current values as the new baseline, so the checked state becomes
                // the start value and unchecking now counts as a change.
                provider.Reset();
                Assert.Empty(provider.ChangedControls);
                check.Checked = false;
                Assert.Equal(new Control[] { check }, provider.ChangedControls);
            }
        }

        [Fact]
        public void SetDefaultConfigurationRestoresTheDefaultEvent()
        {
            var box = new TextBox();
            var provider = new ChangeMonitorProvider();
            provider.SetMonitor(box, true);
            // For a text box the default monitored event is TextChanged; the override to Click
            // exists only to prove that SetDefaultConfiguration replaces it.
            Assert.Equal("TextChanged", provider.GetChangeEventToMonitor(box));
            provider.SetChangeEventToMonitor(box, "Click");

            provider.SetDefaultConfiguration(box);

            Assert.Equal("TextChanged", provider.GetChangeEventToMonitor(box));
            Assert.Equal("Text", provider.GetValueName(box));
        }

        [Fact]
        public void TextBoxShowsErrorIconUntilErrorIsCleared()
        {
            var box = new TextBox { NullText = "Suchbegriff" };
            using (Show(box))
            {
                // The error icon sits three levels down in the box's own child controls; this path
                // depends on the box's internal layout.
                Control icon = box.Controls[0].Controls[0].Controls[0];

                Assert.False(Info(box).HasError);
                ((ISupportsValidation)box).ErrorInfo = new ErrorInfo { HasError = true, HighestErrorWeight = ErrorWeightTypes.Warning, Description = "w" };
                Assert.True(icon.Visible);
                Assert.NotNull(icon.BackgroundImage);

                ((ISupportsValidation)box).ErrorInfo = new ErrorInfo();
                Assert.False(icon.Visible);
            }
        }

        [Fact]
        public void TextBoxButtonRaisesButtonClickedWhileEnabled()
        {
            var box = new TextBoxButton();
            using (Show(box))
            {
                int clicked = 0;
                box.ButtonClicked += delegate { clicked++; };
                var button = box.Controls.OfType<Button>().Single();

                // The first click raises ButtonClicked; after CommandEnabled is set to false the
                // second one does not, so the count stays at 1.
                button.PerformClick();
                box.CommandEnabled = false;
                button.PerformClick();

                Assert.Equal(1, clicked);
            }
        }

        [Fact]
        public void MaskedTextBoxAppliesMask()
        {
            // With InvariantCulture the date-separator placeholders in the mask show as '/', so
            // the expected text does not depend on the machine's culture.
            var box = new MaskedTextBox { Culture = CultureInfo.InvariantCulture, Mask = "00/00/0000" };
            using (Show(box))
            {
                int changed = 0;
                box.TextChanged += delegate { changed++; };

                // The eight digits fill the eight '0' positions in one assignment, which completes
                // the mask and raises TextChanged once. GetValue returns the text with the
                // literals in it.
                box.Text = "24122024";

                Assert.Equal("24/12/2024", box.Text);
                Assert.True(box.MaskCompleted);
                Assert.Equal("24/12/2024", ((ISupportsValidation)box).GetValue());
                Assert.Equal(1, changed);
            }
        }

        [Fact]
        public void LabelPassesCaptionAndFollowsItsControl()
        {
            var box = new TextBox();
            var label = new Label { Text = "Name" };
            using (Show(label, box))
            {
                // Once linked, the box reports the label's text as its caption and follows later
                // renames. Disabling the box disables the label as well.
                label.Extendee = box;
                Assert.Equal("Name", ((Interfaces.ISupportsCaption)box).Caption);
                label.Text = "Vorname";
                Assert.Equal("Vorname", ((Interfaces.ISupportsCaption)box).Caption);
                box.Enabled = false;
                Assert.False(label.Enabled);
            }
        }

        [Fact]
        public void DateTimeBoxAndNumericBoxRaiseValueChanged()
        {
            var date = new DateTimeBox();
            var number = new NumericBox();
            using (Show(date, number))
            {
                int changed = 0;
                date.ValueChanged += delegate { changed++; };
                number.ValueChanged += delegate { changed++; };

                // Each assignment raises ValueChanged once, so the count reaches 2.
                date.Value = new DateTime(2024, 12, 24);
                number.Value = 12.5m;
                Assert.Equal(new DateTime(2024, 12, 24), date.Value);
                Assert.Equal(12.5m, number.Value);
                Assert.Equal(2, changed);

                // Text that the box cannot read as a date clears Value to null and raises a third
                // ValueChanged.
                date.Text = "kein Datum";
                Assert.Null(date.Value);
                Assert.Equal(3, changed);
            }
        }

        [Fact]
        public void ListViewRaisesSelectionWithHostAsSender()
        {
            var list = new ListView();
            using (Show(list))
            {
                list.Columns.Add("Name");
                list.Items.Add("a");
                object sender = null;
                list.SelectedIndexChanged += (s, e) => sender = s;

                // Selecting through the item must raise SelectedIndexChanged with the list itself
                // as sender.
                list.Items[0].Selected = true;

                Assert.Same(list, sender);
                Assert.Equal(0, list.SelectedIndices[0]);
            }
        }

        [Fact]
        public void LegendRowsWrapInsideThePanelAndFollowItems()
        {
            // The panel is 120 px wide and 24 px high; the assertions show that its height grows
            // to fit the rows.
            var legend = new LegendPanel { Width = 120, Height = 24 };
            // Each item is wider than half the panel, so each takes a row of its own.
            using (Show(legend))
            {
                var items = new[] { "Erster Eintrag", "Zweiter Eintrag", "Dritter Eintrag" }.Select(t => new LegendItem(t, Color.Red)).ToArray();
                foreach (var item in items)
                    legend.Items.Add(item);

                // The items become the panel's child controls in the order they were added.
                Assert.Equal(items, legend.Controls.Cast<Control>());
                // Each row starts exactly where the previous one ends: the top of item 1 equals
                // the bottom of item 0, and so on.
                Assert.Equal(new[] { items[0].Bottom, items[1].Bottom }, new[] { items[1].Top, items[2].Top });
                Assert.True(legend.Height >= items[2].Bottom);
                Assert.Equal(items[0].Height, items.Last().Height);

                // Removing or clearing items removes their controls from the panel.
                legend.Items.Remove(items[1]);
                Assert.Equal(2, legend.Controls.Count);
                legend.Items.Clear();
                Assert.Empty(legend.Controls);
            }
        }

        /// <summary>
        /// Press selects a node and sends Space through the protected OnKeyDown, as a keyboard
        /// toggle would.
        /// </summary>
        private class KeyTree : ThreeStateTreeView
        {
            public void Press(TreeNode node)
            {
                SelectedNode = node;
                OnKeyDown(new KeyEventArgs(Keys.Space));
            }
        }

        [Fact]
        public void TriStateTreeChecksChildrenSetsParentsAndHonoursCancel()
        {
            // The tree's state indices need three images in the list; the test treats index 1 as
            // the checked state.
            var images = new ImageList();
            for (int i = 0; i < 3; i++)
                images.Images.Add(new Bitmap(16, 16));
            var tree = new KeyTree { StateImageList = images, AutoCheckChilds = true, AutoCheckParents = true };
            var root = new TreeNode("root");
            var a = root.Nodes.Add("a");
            var b = root.Nodes.Add("b");
            var a1 = a.Nodes.Add("a1");
            tree.Nodes.Add(root);
            using (Show(tree))
            {
                var after = new List<CheckState>();
                tree.AfterCheck += (s, e) => after.Add(e.CheckState);
                tree.BeforeCheck += (s, e) => e.Cancel = e.Node == b && e.NewCheckState == CheckState.Unchecked;

                // Checking a also checks its child a1 (AutoCheckChilds). The root becomes
                // indeterminate (AutoCheckParents) because b is still unchecked.
                tree.Press(a);
                Assert.Equal(CheckState.Checked, ThreeStateTreeView.ConvertStateImageIndexToCheckState(a1.StateImageIndex));
                Assert.Equal(CheckState.Indeterminate, ThreeStateTreeView.ConvertStateImageIndexToCheckState(root.StateImageIndex));

                // Pressing the indeterminate root checks it and all its descendants, so every
                // state index is 1.
                tree.Press(root);
                Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { root, a, b, a1 }.Select(n => n.StateImageIndex));

                // Unchecking b is cancelled in BeforeCheck, so b stays checked.
                tree.Press(b);
                Assert.Equal(1, b.StateImageIndex);
                // AfterCheck fired only for the two pressed nodes that changed (a, then root).
                // Children and parents set automatically raised none, and neither did the
                // cancelled press on b.
                Assert.Equal("Checked,Checked", string.Join(",", after));
            }
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData(" ", true)]
        public void NotNullRule(object value, bool valid)
        {
            // null and the empty string fail, while a single space passes: the rule does not trim.
            Assert.Equal(valid, new ValidationRuleNotNull().Validate(value));
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData("abc", true)]
        [InlineData("abcd", false)]
        public void LengthRule(object value, bool valid)
        {
            // null passes the length rule; "abcd" exceeds MaxLength 3 by one.
            Assert.Equal(valid, new ValidationRuleLength { MaxLength = 3 }.Validate(value));
        }

        [Theory]
        [InlineData("5", true)]
        [InlineData("10", true)]
        [InlineData("4", false)]
        [InlineData("11", false)]
        [InlineData("-7", false)]
        [InlineData("7 kg", true)]
        [InlineData(null, true)]
        public void RangeRuleIncludesBounds(string value, bool valid)
        {
            // Both bounds are inclusive, so 5 and 10 pass while 4 and 11 fail. "7 kg" passes and
            // null passes.
            Assert.Equal(valid, new ValidationRuleRange { MinValue = 5, MaxValue = 10 }.Validate(value));
        }

        [Fact]
        public void RuleConverterDescribesTheRuleForCodeSerialization()
        {
            var rule = new ValidationRuleLength { MaxLength = 5 };
            // Asking the converter for an InstanceDescriptor is how code serialization writes a
            // rule. Invoke must build a ValidationRuleLength.
            var descriptor = (InstanceDescriptor)TypeDescriptor.GetConverter(rule).ConvertTo(rule, typeof(InstanceDescriptor));

            Assert.IsType<ValidationRuleLength>(descriptor.Invoke());
            // IsComplete false means the descriptor alone does not carry the property values, so
            // MaxLength has to be serialized separately.
            Assert.False(descriptor.IsComplete);
        }

        [Fact]
        public void RuleDesignerGivesEverySelectedControlItsOwnCopy()
        {
            var first = new TextBox();
            var second = new TextBox();
            var provider = new ValidationProvider();
            var rule = new ValidationRuleLength { MaxLength = 5, Weight = ErrorWeightTypes.Warning };
            provider.GetValidationRules(first).Add(rule);

            // The designer gets the provider and both selected controls; only first has a rule
            // yet. Clicking OK writes the edited rule back, and disposing the designer closes it.
            using (var designer = new frmValidationRuleDesigner(null, provider, new object[] { first, second }))
            {
                designer.Show();
                designer.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "OK").PerformClick();
            }

            // After OK both controls hold a rule at index 0 with the same settings. Each is a
            // distinct instance, and neither is the original object.
            var copies = new[] { first, second }.Select(c => (ValidationRuleLength)provider.GetValidationRules(c)[0]).ToArray();
            Assert.All(copies, c => Assert.Equal(5, c.MaxLength));
            Assert.All(copies, c => Assert.Equal(ErrorWeightTypes.Warning, c.Weight));
            Assert.NotSame(copies[0], copies[1]);
            Assert.NotSame(rule, copies[0]);
        }
    }
}

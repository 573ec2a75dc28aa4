/*
 * Lets the designer edit one rule list for a whole selection of controls. The constructor fills a
 * dropdown with every concrete rule type that has a public parameterless constructor, and fills a
 * working list with copies of the first control's rules. The add and remove buttons change only
 * that working list, and the list box is rebuilt from it after each change. The list box selection
 * drives the property grid. Only the OK button runs Apply, which gives each extendable control
 * fresh copies, so selected controls never share a rule object.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Validation
{
    /// <summary>
    /// Design-time dialog for the validation rules of the selected controls. It edits copies of the
    /// first control's rules; OK gives every selected control its own copy of each rule.
    /// </summary>
    internal class frmValidationRuleDesigner : System.Windows.Forms.Form
    {
        private readonly IDesignerHost _Host;
        private readonly ValidationProvider _Provider;
        private readonly object[] _Controls;
        /// <summary>
        /// Holds the working copies; edits in the grid change only these until Apply copies them
        /// out.
        /// </summary>
        private readonly ValidationRulesCollection _Rules = new ValidationRulesCollection();
        private readonly ListBox _List = new ListBox { Dock = DockStyle.Left, Width = 180, DisplayMember = "Name" };
        private readonly PropertyGrid _Grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private readonly System.Windows.Forms.ComboBox _Types = new System.Windows.Forms.ComboBox { DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, Width = 180, DisplayMember = "Name" };

        public frmValidationRuleDesigner(IDesignerHost host, ValidationProvider provider, object[] controls)
        {
            _Host = host;
            _Provider = provider;
            _Controls = controls;
            Text = "ValidationRules";
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            top.Controls.Add(_Types);
            // Activator needs the parameterless constructor that the type filter below requires;
            // RefreshList then selects the new rule, as the last item.
            top.Controls.Add(NewButton("Hinzufügen", (s, e) => { if (_Types.SelectedItem != null) _Rules.Add((ValidationRuleBase)Activator.CreateInstance((Type)_Types.SelectedItem)); RefreshList(); }));
            top.Controls.Add(NewButton("Entfernen", (s, e) => { if (_List.SelectedItem != null) _Rules.Remove((ValidationRuleBase)_List.SelectedItem); RefreshList(); }));
            bottom.Controls.Add(NewButton("Abbrechen", (s, e) => Close()));
            bottom.Controls.Add(NewButton("OK", (s, e) => { Apply(); DialogResult = DialogResult.OK; }));
            // The grid is added first, so WinForms docks it last and it fills what the top, bottom
            // and left controls leave.
            Controls.AddRange(new Control[] { _Grid, _List, top, bottom });

            ITypeDiscoveryService discovery = host == null ? null : host.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
            // Without a discovery service, every type of the rule base's own assembly comes back,
            // which is why the loop filters again.
            ICollection types = discovery != null ? discovery.GetTypes(typeof(ValidationRuleBase), false) : typeof(ValidationRuleBase).Assembly.GetTypes();
            foreach (Type type in types)
            {
                if (typeof(ValidationRuleBase).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    _Types.Items.Add(type);
            }

            // Reading the first control's rules registers that control with the provider if it was
            // not registered yet.
            if (_Provider != null && _Controls.Length > 0 && _Controls[0] is Control)
            {
                foreach (ValidationRuleBase rule in _Provider.GetValidationRules((Control)_Controls[0]))
                    _Rules.Add(rule.Copy());
            }
            _List.SelectedIndexChanged += (s, e) => _Grid.SelectedObject = _List.SelectedItem;
            RefreshList();
        }

        private static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private void RefreshList()
        {
            _List.Items.Clear();
            foreach (ValidationRuleBase rule in _Rules)
                _List.Items.Add(rule);
            // This selects the last rule, or -1 when the list is empty, which clears the grid
            // through the selection handler.
            _List.SelectedIndex = _List.Items.Count - 1;
        }

        /// <summary>Replaces the rules of every selected control, telling the designer about each change.</summary>
        private void Apply()
        {
            if (_Provider == null)
                return;

            IComponentChangeService changes = _Host == null ? null : _Host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            foreach (object o in _Controls)
            {
                Control control = o as Control;
                // GetValidationRules casts to ISupportsValidation, so controls that CanExtend
                // rejects must be skipped before it is called.
                if (control == null || !_Provider.CanExtend(control))
                    continue;

                // The changing and changed calls bracket the edit so the designer host learns that
                // the control's rules changed.
                if (changes != null)
                    changes.OnComponentChanging(control, null);
                ValidationRulesCollection rules = _Provider.GetValidationRules(control);
                rules.Clear();
                // Each control gets its own copies; two selected controls and three rules make six
                // new objects.
                foreach (ValidationRuleBase rule in _Rules)
                    rules.Add(rule.Copy());
                if (changes != null)
                    changes.OnComponentChanged(control, null, null, null);
            }
        }
    }
}

namespace Basis.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Validation;

    /// <summary>
    /// Runs the validation rules of its controls, gives each control an <see cref="ErrorInfo"/> and
    /// raises <see cref="Validated"/>. A control is validated again whenever its text changes.
    /// </summary>
    [ToolboxItem(true)]
    [ProvideProperty("ValidationRules", typeof(Control))]
    public class ValidationProvider : Component, IExtenderProvider
    {
        private readonly Dictionary<ISupportsValidation, ValidationRulesCollection> _Controls = new Dictionary<ISupportsValidation, ValidationRulesCollection>();

        public event EventHandler Validated;

        /// <summary>The registered controls with their rules.</summary>
        [Browsable(false)]
        public Dictionary<ISupportsValidation, ValidationRulesCollection> Controls
        {
            get { return _Controls; }
        }

        public bool CanExtend(object extendee)
        {
            return extendee is Control && extendee is ISupportsValidation;
        }

        /// <summary>Gets the rules of the control; the control is registered on first use.</summary>
        [Category("Validation")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(ValidationRuleEditor), typeof(UITypeEditor))]
        public ValidationRulesCollection GetValidationRules(Control control)
        {
            ISupportsValidation key = (ISupportsValidation)control;
            ValidationRulesCollection rules;
            if (!_Controls.TryGetValue(key, out rules))
            {
                _Controls.Add(key, rules = new ValidationRulesCollection());
                control.TextChanged += (sender, e) => Validate();
            }
            return rules;
        }

        /// <summary>
        /// Runs every control's rules. A control's ErrorInfo tells the description and weight of its
        /// worst failing rule.
        /// </summary>
        public void Validate()
        {
            foreach (KeyValuePair<ISupportsValidation, ValidationRulesCollection> kvp in _Controls)
            {
                ErrorInfo info = new ErrorInfo();
                object value = kvp.Key.GetValue();
                foreach (ValidationRuleBase rule in kvp.Value)
                {
                    if (!rule.Validate(value) && (!info.HasError || rule.Weight > info.HighestErrorWeight))
                    {
                        info.HasError = true;
                        info.Description = rule.Description;
                        info.HighestErrorWeight = rule.Weight;
                    }
                }
                kvp.Key.ErrorInfo = info;
            }

            if (Validated != null)
                Validated(this, EventArgs.Empty);
        }

        /// <summary>Counts the controls whose worst error weight is one of the weights in the mask.</summary>
        public int GetErrorCount(ErrorWeightTypes weights)
        {
            int count = 0;
            foreach (ISupportsValidation control in _Controls.Keys)
            {
                if (control.ErrorInfo.HasError && (control.ErrorInfo.HighestErrorWeight & weights) != 0)
                    count++;
            }
            return count;
        }
    }
}

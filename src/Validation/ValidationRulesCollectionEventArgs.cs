using System;

namespace Basis.Windows.Forms.Validation
{
    /// <summary>
    /// Carries the rule that was added to or removed from a <see cref="ValidationRulesCollection"/>.
    /// </summary>
    public class ValidationRulesCollectionEventArgs : EventArgs
    {
        public ValidationRulesCollectionEventArgs(ValidationRuleBase rule)
        {
            Rule = rule;
        }

        public ValidationRuleBase Rule { get; private set; }
    }
}

using System.Collections;

namespace Basis.Windows.Forms.Validation
{
    /// <summary>
    /// The rules a <see cref="ValidationProvider"/> runs for one control.
    /// </summary>
    public class ValidationRulesCollection : CollectionBase
    {
        public ValidationRuleBase this[int index]
        {
            get { return (ValidationRuleBase)List[index]; }
        }

        public int Add(ValidationRuleBase rule)
        {
            return List.Add(rule);
        }

        public void Remove(ValidationRuleBase rule)
        {
            List.Remove(rule);
        }
    }
}

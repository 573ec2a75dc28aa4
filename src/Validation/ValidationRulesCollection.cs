using System.Collections;

namespace Basis.Windows.Forms.Validation
{
    /// <summary>
    /// The rules a <see cref="ValidationProvider"/> runs for one control.
    /// </summary>
    public class ValidationRulesCollection : CollectionBase
    {
        internal event ValidationRulesCollectionEventHandler Changed;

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

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnChanged((ValidationRuleBase)value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnChanged((ValidationRuleBase)value);
        }

        private void OnChanged(ValidationRuleBase rule)
        {
            if (Changed != null)
                Changed(this, new ValidationRulesCollectionEventArgs(rule));
        }
    }
}

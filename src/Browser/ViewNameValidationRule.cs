/*
 * Checks a proposed view name against the reserved name "<Aktuell>" and the names in
 * ExistingViews. Each Validate call resets Description and Weight first. It returns false with an
 * Error for the reserved name or for a name held by another owner. It returns false with a Warning
 * when a view of the same EmployeeId already has the name and would be overwritten. Otherwise it
 * returns true with a null Description.
 */
namespace Basis.Windows.Forms.Browser
{
    using Basis.Windows.Forms.Validation;

    internal class ViewNameValidationRule : ValidationRuleBase
    {
        private ErrorWeightTypes _Weight = ErrorWeightTypes.Error;
        private string _Description;

        public override bool Validate(object value)
        {
            this._Description = null;
            this._Weight = ErrorWeightTypes.Error;
            // value must not be null, because ToString is called on it.
            if (value.ToString() == "<Aktuell>")
            {
                this._Description = "Die Bezeichnung entspricht einem reservierten Bezeichner!";
                return false;
            }
            if (this.ExistingViews != null)
            {
                foreach (ViewObject view in this.ExistingViews)
                {
                    // Names compare exactly and case-sensitively, and the first match decides.
                    if (view.Name == value.ToString())
                    {
                        this._Description = (view.EmployeeId != this.EmployeeId) ? string.Format("Die Ansicht mit dem Namen {0} wurde bereits angelegt!", value) : string.Format("Daten der Ansicht {0} werden überschrieben!", value);
                        // Owners compare as nullable ints. With EmployeeId 7, a view owned by 7
                        // gives a Warning, while a view owned by 8 or a public view with a null
                        // owner gives an Error. Two nulls count as the same owner.
                        if (view.EmployeeId == this.EmployeeId)
                        {
                            this._Weight = ErrorWeightTypes.Warning;
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        public int? EmployeeId { get; set; }

        public ViewList ExistingViews { get; set; }

        public override string Description =>
            this._Description;

        public override string Name =>
            "Ansichtsvalidierung";

        public override ErrorWeightTypes Weight
        {
            get => 
                this._Weight;
            // Writes are ignored; the weight always comes from the last Validate call.
            set
            {
            }
        }
    }
}

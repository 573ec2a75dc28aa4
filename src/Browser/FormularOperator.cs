/*
 * Comparison operators for formulas: Equals, plus two smaller and two greater variants.
 */
namespace Basis.Windows.Forms.Browser
{
    public enum FormularOperator
    {
        Equals,
        Smaller,
        SmallerThan,
        Greater,
        GreaterThan
    }
}

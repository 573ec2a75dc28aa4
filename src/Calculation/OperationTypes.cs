/*
 * Internal list of calculator operations, from None through the arithmetic ones to Radical,
 * Percent and Reziprok.
 */
namespace Basis.Windows.Forms.Calculation
{
    using Basis.Windows.Forms.Resources;

    internal enum OperationTypes
    {
        None,
        Sum,
        Add,
        Subtract,
        Divide,
        Multiply,
        Radical,
        Percent,
        Reziprok
    }
}

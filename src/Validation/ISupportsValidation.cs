/*
 * Validation contract: exposes the current value and a settable ErrorInfo.
 */
namespace Basis.Windows.Forms.Validation
{
    public interface ISupportsValidation
    {
        ErrorInfo ErrorInfo { get; set; }

        object GetValue();
    }
}

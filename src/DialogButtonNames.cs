/*
 * Flag set of dialog buttons whose values combine; for example, Ok | Cancel is 3.
 */
namespace Basis.Windows.Forms
{
    using System;

    [Flags]
    public enum DialogButtonNames
    {
        Ok = 1,
        Cancel = 2,
        Apply = 4,
        Forward = 8,
        Backward = 16
    }
}

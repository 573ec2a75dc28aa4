/*
 * Severity flags that can be combined: Information 1, Warning 2, Error 4.
 */
namespace Basis.Windows.Forms
{
    using System;

    [Flags]
    public enum ErrorWeightTypes
    {
        Information = 1,
        Warning = 2,
        Error = 4
    }
}

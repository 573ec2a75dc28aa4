using System;

namespace Basis.Windows.Forms.Utilities
{
    /// <summary>
    /// Small helpers.
    /// </summary>
    internal static class Tools
    {
        /// <summary>
        /// True when the text is a whole number, e.g. a help topic id.
        /// </summary>
        internal static bool IsNumeric(string value)
        {
            long number;
            return long.TryParse(value, out number);
        }
    }

    /// <summary>
    /// Marks a member that hides an inherited one; no behaviour.
    /// </summary>
    internal sealed class NewAttribute : Attribute
    {
    }

    /// <summary>
    /// Base of nested option objects that report their changes and disposal to their owner.
    /// </summary>
    public abstract class SubObjectBase
    {
    }

    /// <summary>
    /// Describes a property change of a SubObjectBase.
    /// </summary>
    public class PropChangeInfo
    {
    }
}

namespace Basis.Windows.Forms.Win32
{
    /// <summary>
    /// Win32 constants.
    /// </summary>
    internal static class Win32
    {
        internal enum WM
        {
            KEYDOWN = 0x0100
        }
    }
}

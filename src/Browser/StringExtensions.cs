namespace Basis.Windows.Forms
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Extension form of <see cref="string.IsNullOrEmpty(string)"/>.
        /// </summary>
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
    }
}

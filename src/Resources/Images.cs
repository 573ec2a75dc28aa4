/*
 * Every key returns a new 16x16 object on each read and caches nothing, so each caller gets its
 * own Icon or Image. The Icon keys go through BlankIcon, and the Image keys build a Bitmap
 * directly.
 */
namespace Basis.Windows.Forms.Resources
{
    using System.Drawing;

    /// <summary>
    /// The library's images, by the keys its controls read. The art is missing, so each key
    /// serves a blank 16x16 placeholder of the type its callers need (Icon or Image).
    /// </summary>
    internal static class Images
    {
        /// <summary>
        /// GetHicon makes an icon handle from a new 16x16 bitmap, and Icon.FromHandle wraps that
        /// handle. The using block then disposes the bitmap, because the returned Icon rests on the
        /// handle, not on the bitmap.
        /// </summary>
        private static Icon BlankIcon()
        {
            using (Bitmap bitmap = new Bitmap(16, 16))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        internal static Icon AnzeigeGanzeSeite { get { return BlankIcon(); } }

        internal static Icon AnzeigeSeitenbreite { get { return BlankIcon(); } }

        internal static Icon ArrowDown { get { return BlankIcon(); } }

        internal static Icon ArrowUp { get { return BlankIcon(); } }

        internal static Icon ExportExcel { get { return BlankIcon(); } }

        internal static Icon ExportPDF { get { return BlankIcon(); } }

        internal static Icon ExportWord { get { return BlankIcon(); } }

        internal static Icon Options { get { return BlankIcon(); } }

        internal static Icon Print { get { return BlankIcon(); } }

        internal static Icon ScrollError { get { return BlankIcon(); } }

        internal static Icon ScrollInformation { get { return BlankIcon(); } }

        internal static Icon ScrollOk { get { return BlankIcon(); } }

        internal static Icon ScrollWarning { get { return BlankIcon(); } }

        internal static Icon Search { get { return BlankIcon(); } }

        internal static Icon Window_New { get { return BlankIcon(); } }

        /// <summary>
        /// The Image keys return the Bitmap itself, so the caller gets a plain 16x16 image with no
        /// icon handle behind it.
        /// </summary>
        internal static Image Error { get { return new Bitmap(16, 16); } }

        internal static Image Information { get { return new Bitmap(16, 16); } }

        internal static Image Warning { get { return new Bitmap(16, 16); } }
    }
}

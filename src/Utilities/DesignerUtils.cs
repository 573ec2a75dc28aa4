namespace Basis.Windows.Forms.Utilities
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Text metrics for designers and for controls that size themselves to one line of text.
    /// </summary>
    internal static class DesignerUtils
    {
        /// <summary>
        /// Gets the height of one line of text in the given font.
        /// </summary>
        public static int GetTextHeight(Control control, ContentAlignment alignment, Font font)
        {
            return font.Height;
        }

        /// <summary>
        /// Gets the y position, in client coordinates, of the text baseline of a single line of text
        /// placed in the control with the given alignment.
        /// </summary>
        public static int GetTextBaseline(Control control, ContentAlignment alignment)
        {
            Font font = control.Font;
            FontFamily family = font.FontFamily;
            int height = font.Height;
            int ascent = height * family.GetCellAscent(font.Style) / family.GetLineSpacing(font.Style);
            Rectangle face = control.ClientRectangle;
            if ((alignment & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0)
                return face.Top + ascent;
            if ((alignment & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
                return face.Top + (face.Height - height) / 2 + ascent;
            return face.Bottom - height + ascent;
        }
    }
}

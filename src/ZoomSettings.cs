/*
 * Zoom modes: WholePage is 0, PageWidth is 1 and Custom is -1.
 */
namespace Basis.Windows.Forms
{
    public enum ZoomSettings
    {
        WholePage = 0,
        PageWidth = 1,
        Custom = -1
    }
}

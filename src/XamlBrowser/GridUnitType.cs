/*
 * Internal grid size units: Star or Pixel.
 */
namespace Basis.Windows.Forms.XamlBrowser
{
    internal enum GridUnitType
    {
        Star,
        Pixel
    }
}

/*
 * Text alignment choices for the XAML browser: Center, Justify, Left or Right.
 */
namespace Basis.Windows.Forms.XamlBrowser
{
    public enum XamlTextAlignment
    {
        Center,
        Justify,
        Left,
        Right
    }
}

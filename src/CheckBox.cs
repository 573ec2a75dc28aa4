namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>The library's check box, as the dialogs of this library name it.</summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.CheckBox))]
    public class CheckBox : System.Windows.Forms.CheckBox
    {
    }
}

/*
 * A ToolStrip whose WndProc hands message number 33 straight to DefWndProc. All other messages go
 * to the base handler, and any exception it throws is caught and dropped.
 */
namespace Basis.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Represents the ToolStrip class.</summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.ToolStrip))]
    public class ToolStrip : System.Windows.Forms.ToolStrip
    {
        /// <summary>Processes Windows messages.</summary>
        /// <param name="message">The Windows System.Windows.Forms.Message to process.</param>
        [System.Diagnostics.DebuggerStepThrough]
        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            // Message 33 bypasses the base ToolStrip handling entirely.
            if (message.Msg == 33)
            {
                DefWndProc(ref message);
                return;
            }

            try { base.WndProc(ref message); }
            catch { }
        }
    }
}

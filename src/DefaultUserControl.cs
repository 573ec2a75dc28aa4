/*
 * Clears the hint tooltips of the toolbars placed directly in this user control whenever its
 * parent changes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace Basis.Windows.Forms
{
    public partial class DefaultUserControl : UserControl
    {
        public DefaultUserControl()
        {
            InitializeComponent();           
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // The base call comes first, so ParentChanged handlers run before the tooltips are
            // cleared.
            base.OnParentChanged(e);
            ToolTip toolTip;
            // Only direct children are checked, so toolbars nested in panels keep their tooltips.
            foreach (Control control in this.Controls)
                if (control is ToolStrip)
                {
                    // The toolbar's hint ToolTip is a non-public instance property, so it is read
                    // through reflection; Mono names it ToolTipWindow.
                    PropertyInfo prop = control.GetType().GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance)
                        ?? typeof(System.Windows.Forms.ToolStrip).GetProperty("ToolTipWindow", BindingFlags.NonPublic | BindingFlags.Instance);
                    toolTip = (ToolTip)prop.GetValue(control, null);
                    // Drops every tooltip text registered with that toolbar's ToolTip.
                    toolTip.RemoveAll();
                }
        }
    }
}

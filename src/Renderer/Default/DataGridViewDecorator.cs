/*
 * Decorates two Infragistics-based grids for the default style. XamlDataGridViewDecorator sets a
 * fixed white, borderless look once in its constructor. DataGridViewDecorator sets its colors in
 * Refresh, which its constructor calls and which reads system and visual-style state each time.
 * Refresh also subscribes to the grid's AfterFilterChanged event, and Dispose unsubscribes; the
 * handler tints the caption panel while a filter hides rows. A control of the wrong type makes the
 * cast yield null, and the constructor or Refresh then changes nothing.
 */
using System.Windows.Forms;
using Infragistics.Win;
using System.Drawing;
using System;

namespace Basis.Windows.Forms.Renderer.Default
{
    /// <summary>
    /// Decorates Infragistics' grid style.
    /// </summary>
    class XamlDataGridViewDecorator : Decorator
    {
        /// <summary>
        /// Null when the decorated control is not a XamlDataGridView; the constructor then returns
        /// before changing anything.
        /// </summary>
        private readonly XamlBrowser.XamlDataGridView _Control;

        public XamlDataGridViewDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            // Stores _Control this decoration is applied to.
            _Control = control as XamlBrowser.XamlDataGridView;
            // When applied to null, do nothing.
            if (_Control == null)
                return;

            // White backgrounds, white cell and row border colors, and no header, row or cell
            // border styles leave only the solid outer border visible.
            _Control.Padding = new Padding(0);
            _Control.BackColor = Color.FromArgb(255, 255, 255);
            _Control.DisplayLayout.Override.RowAppearance.TextVAlign = VAlign.Middle;
            _Control.DisplayLayout.Appearance.BackColor = Color.FromArgb(255, 255, 255);
            _Control.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            _Control.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.None;
            _Control.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.None;
            _Control.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.None;
            _Control.DisplayLayout.Override.CellAppearance.BorderColor = Color.FromArgb(255, 255, 255);
            _Control.DisplayLayout.Override.RowAppearance.BorderColor = Color.FromArgb(255, 255, 255);

        }
    }

    class DataGridViewDecorator : Decorator
    {
        /// <summary>
        /// Null when the control is not a Browser.DataGridView; Refresh checks for this before
        /// touching any property.
        /// </summary>
        private readonly Browser.DataGridView _Control;

        public DataGridViewDecorator(System.Windows.Forms.Control control)
            : base(control)
        {
            // Stores _Control this decoration is applied to.
            _Control = control as Browser.DataGridView;

            // Set properties for both themed and non-themed environment.
            Refresh();
        }

        /// <summary>
        /// Reapplies every color from the current system colors and visual-style state, so a later
        /// call picks up changed values.
        /// </summary>
        public override void Refresh()
        {
            // When applied to null, do nothing.
            if (_Control != null)
            {


                _Control.BackColor = System.Drawing.SystemColors.ControlDark;
                _Control.DisplayLayout.Appearance.BackColor = Color.FromArgb(255, 255, 255);

                // Sets grid's colors.
                if (IsVisualStylesEnabled)
                {
                    // Sets header appearance.
                    _Control.DisplayLayout.Override.HeaderAppearance.ThemedElementAlpha = Alpha.Transparent;
                    // With visual styles on, headers get a vertical gradient between the tool
                    // strip professional colors, framed in the dark control color.
                    _Control.DisplayLayout.Override.HeaderAppearance.BackColor = ProfessionalColors.ToolStripGradientBegin;
                    _Control.DisplayLayout.Override.HeaderAppearance.BackColor2 = ProfessionalColors.ToolStripGradientEnd;
                    _Control.DisplayLayout.Override.HeaderAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
                    _Control.DisplayLayout.Override.HeaderAppearance.BackGradientStyle = GradientStyle.Vertical;
                }
                else
                {
                    // Turns off OS themes when visual styles are disabled.
                    _Control.DisplayLayout.Override.HeaderAppearance.ThemedElementAlpha = Alpha.Transparent;
                    // Without visual styles the grid stops using OS themes, so headers are drawn
                    // unthemed.
                    _Control.DisplayLayout.Grid.UseOsThemes = DefaultableBoolean.False;
                }
                _Control.DisplayLayout.Override.CellAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
                _Control.DisplayLayout.Override.ActiveCellAppearance.BackColor = Color.White;
                _Control.DisplayLayout.Override.ActiveCellAppearance.ForeColor = Color.Black;
                _Control.DisplayLayout.Override.FixedCellSeparatorColor = Color.Black;
                _Control.DisplayLayout.Override.RowAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
                // A single-select grid highlights the active row in the system highlight colors; a
                // multi-select grid resets the active and selected row appearances instead.
                if (!_Control.MultiSelect)
                {
                    _Control.DisplayLayout.Override.ActiveRowAppearance.BackColor = System.Drawing.SystemColors.Highlight;
                    _Control.DisplayLayout.Override.ActiveRowAppearance.ForeColor = System.Drawing.SystemColors.HighlightText;
                    _Control.DisplayLayout.Override.SelectedRowAppearance.ForeColor = System.Drawing.SystemColors.HighlightText;
                }
                else
                {
                    // Resetting returns both appearances to their defaults, clearing highlight
                    // colors left by an earlier Refresh made while MultiSelect was false.
                    _Control.DisplayLayout.Override.ActiveRowAppearance.Reset();
                    _Control.DisplayLayout.Override.SelectedRowAppearance.Reset();
                }
                _Control.DisplayLayout.Override.RowAppearance.BackColor = System.Drawing.SystemColors.Window;
                _Control.DisplayLayout.Override.RowAppearance.ForeColor = System.Drawing.SystemColors.WindowText;
                _Control.DisplayLayout.Override.FilterRowPromptAppearance.BackColorAlpha = Alpha.Opaque;
                // This line and the summary lines below copy RowAppearance.BackColor, so they must
                // stay after it is set to the window color above.
                _Control.DisplayLayout.Override.FilterRowPromptAppearance.BackColor = _Control.DisplayLayout.Override.RowAppearance.BackColor;
                _Control.DisplayLayout.Override.BorderStyleSpecialRowSeparator = UIElementBorderStyle.Solid;
                _Control.DisplayLayout.Override.SpecialRowSeparatorAppearance.BackColor = System.Drawing.SystemColors.ControlDark;
                _Control.DisplayLayout.Override.SummaryFooterAppearance.BackColor = _Control.DisplayLayout.Override.RowAppearance.BackColor;
                _Control.DisplayLayout.Override.SummaryFooterAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
                _Control.DisplayLayout.Override.SummaryValueAppearance.BackColor = _Control.DisplayLayout.Override.RowAppearance.BackColor;
                _Control.DisplayLayout.Override.SummaryValueAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;

                _Control.AfterFilterChanged += OnControl_AfterFilterChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the filter event so the grid no longer calls back into this decorator
        /// after release.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _Control.AfterFilterChanged -= OnControl_AfterFilterChanged;
        }

        private void OnControl_AfterFilterChanged(object sender, EventArgs e)
        {
            // Clears the caption gradient first, so it stays cleared unless the check below finds
            // hidden rows.
            _Control.CaptionPanel.GradientStartColor = null;
            _Control.CaptionPanel.GradientEndColor = null;
            // Example: 40 rows passing a filter out of 100 gives 40 != 100, so a bound grid gets
            // the white-to-orange caption; 100 of 100 leaves it cleared.
            if (_Control.FilteredInRowCount != _Control.Rows.Count && _Control.DataSource != null)
            {
                _Control.CaptionPanel.GradientStartColor = Color.FromArgb(0xff, 0xff, 0xff);
                _Control.CaptionPanel.GradientEndColor = Color.FromArgb(0xf7, 0xc0, 0x5c);
            }
        }

    }
}

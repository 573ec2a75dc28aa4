/*
 * Applies the blue renderer's theme to a grid control and keeps its caption in step with
 * filtering. The constructor styles the control only when it is the Browser DataGridView. It
 * writes color-table colors into the layout's header, cell, row, filter-row, separator and summary
 * appearances, then subscribes to AfterFilterChanged. That handler recolors the caption panel each
 * time the filter changes, and Dispose detaches it again.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Basis.Windows.Forms.Browser;

namespace Basis.Windows.Forms.Renderer.Blue
{
	internal class DataGridViewDecorator : Decorator
	{
		/// <summary>
		/// Null when the decorated control is some other type; in that case no styling or event
		/// hookup happens.
		/// </summary>
		private readonly Basis.Windows.Forms.Browser.DataGridView _Control;

		public DataGridViewDecorator(Control control, BaseColorTable colortable)
			: base(control, colortable)
		{
			// The "as" cast leaves _Control null instead of throwing, so the decorator can be
			// constructed for any control.
			this._Control = control as Basis.Windows.Forms.Browser.DataGridView;
			if (this._Control != null)
			{
				this._Control.Padding = new Padding(0);
				this._Control.BackColor = this.ColorTable.EditorBorder;

                this._Control.DisplayLayout.Override.RowAppearance.TextVAlign = VAlign.Middle;
                this._Control.DisplayLayout.Appearance.BackColor = Color.FromArgb(255, 255, 255);

                this._Control.DisplayLayout.BorderStyle = UIElementBorderStyle.None;

                this._Control.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.Solid;
                this._Control.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
                this._Control.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;

                this._Control.DisplayLayout.Override.HeaderAppearance.ThemedElementAlpha = Alpha.Transparent;
				// The header background blends the active window frame color with opaque white,
				// using 130 as the third argument to GetAlphaBlendedColor.
				this._Control.DisplayLayout.Override.HeaderAppearance.BackColor = GetAlphaBlendedColor(this.ColorTable.ActiveWindowFrameBackground, Color.FromArgb(255,255,255,255), 130);
				this._Control.DisplayLayout.Override.HeaderAppearance.BorderColor = this.ColorTable.InactiveTitleBarBorder;
				this._Control.DisplayLayout.Override.HeaderAppearance.BackGradientStyle = GradientStyle.Vertical;
                this._Control.DisplayLayout.Override.HeaderStyle = Infragistics.Win.UltraWinGrid.HeaderStyle.Standard;

                this._Control.DisplayLayout.Override.CellAppearance.BorderColor = this.ColorTable.InactiveTitleBarBorder;

                // Active cells and active rows get the same selected-button glass gradient, so the
                // current row and its active cell look alike.
                this._Control.DisplayLayout.Override.ActiveCellAppearance.BackColor = this.ColorTable.ButtonSelectedGradientMiddleBegin;
                this._Control.DisplayLayout.Override.ActiveCellAppearance.BackColor2 = this.ColorTable.ButtonSelectedGradientEnd;
                this._Control.DisplayLayout.Override.ActiveCellAppearance.BackGradientStyle = GradientStyle.GlassTop50;
                
                this._Control.DisplayLayout.Override.RowAppearance.BorderColor = this.ColorTable.InactiveTitleBarBorder;
                this._Control.DisplayLayout.Override.ActiveRowAppearance.BackColor = this.ColorTable.ButtonSelectedGradientMiddleBegin;
                this._Control.DisplayLayout.Override.ActiveRowAppearance.BackColor2 = this.ColorTable.ButtonSelectedGradientEnd;
                this._Control.DisplayLayout.Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.GlassTop50;

                this._Control.DisplayLayout.Override.RowAlternateAppearance.BackColor = this.ColorTable.EditorBackColor;
                // Plain rows use the system window colors while alternate rows use the editor back
                // color, which gives striped rows.
                this._Control.DisplayLayout.Override.RowAppearance.BackColor = System.Drawing.SystemColors.Window;
                this._Control.DisplayLayout.Override.RowAppearance.ForeColor = System.Drawing.SystemColors.WindowText;

                this._Control.DisplayLayout.Override.FilterRowPromptAppearance.BackColorAlpha = Alpha.Opaque;
                // Copies the row back color set just above. This line and the summary lines below
                // must stay after that assignment, or they would pick up the earlier value.
                this._Control.DisplayLayout.Override.FilterRowPromptAppearance.BackColor = this._Control.DisplayLayout.Override.RowAppearance.BackColor;

                this._Control.DisplayLayout.Override.BorderStyleSpecialRowSeparator = UIElementBorderStyle.None;
                this._Control.DisplayLayout.Override.SpecialRowSeparatorAppearance.BackColor = this.ColorTable.EditorBorder;
                this._Control.DisplayLayout.Override.SpecialRowSeparatorAppearance.BorderColor = this.ColorTable.EditorBorder;
				this._Control.DisplayLayout.Override.FixedCellSeparatorColor = this.ColorTable.EditorBorder;

				this._Control.DisplayLayout.Override.SummaryFooterAppearance.BackColor = this._Control.DisplayLayout.Override.RowAppearance.BackColor;
				this._Control.DisplayLayout.Override.SummaryFooterAppearance.BorderColor = this.ColorTable.InactiveTitleBarBorder;
				this._Control.DisplayLayout.Override.SummaryValueAppearance.BackColor = this._Control.DisplayLayout.Override.RowAppearance.BackColor;
				this._Control.DisplayLayout.Override.SummaryValueAppearance.BorderColor = this.ColorTable.InactiveTitleBarBorder;

				// Through this handler the grid keeps a reference to the decorator until Dispose
				// removes it.
				this._Control.AfterFilterChanged += this.OnControl_AfterFilterChanged;
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			// _Control is null when the control was not a DataGridView; no handler was attached then.
			if (this._Control != null)
				this._Control.AfterFilterChanged -= this.OnControl_AfterFilterChanged;
		}

		private void OnControl_AfterFilterChanged(object sender, System.EventArgs e)
		{
			// Both caption colors are cleared first, so a highlight left by an earlier filter goes
			// away once the filter no longer hides rows.
			this._Control.CaptionPanel.GradientStartColor = null;
			this._Control.CaptionPanel.GradientEndColor = null;
			// Highlights only when the filter hides rows. With 50 rows and 12 filtered in, the
			// caption gets the white-to-orange gradient. With 50 of 50 filtered in, both colors
			// stay null.
			if (this._Control.FilteredInRowCount != this._Control.Rows.Count)
			{
				this._Control.CaptionPanel.GradientStartColor = Color.FromArgb(255, 255, 255);
				this._Control.CaptionPanel.GradientEndColor = Color.FromArgb(247,192,92);
			}
		}
	}
}

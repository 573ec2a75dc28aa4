using Basis.Windows.Forms.Validation;

namespace Basis.Windows.Forms.Browser
{
	partial class SearchDialog
	{
		private System.ComponentModel.IContainer components;
		private ToolStrip ctlTools;
		private Label lblNeedle;
		private TextBox txtNeedle;
		private Label lblSearchColumn;
		private ComboBox cboSearchColumn;
		private CheckBox chkWholeWord;
		private CheckBox chkMatchCase;
		private System.Windows.Forms.ToolStripButton btnCancel;
		private System.Windows.Forms.ToolStripButton btnFindPrevious;
		private System.Windows.Forms.ToolStripButton btnFindNext;
		private ValidationProvider validationProvider;
		private Basis.Windows.Forms.Validation.ToolStripValidationVisualizer toolStripValidationVisualizer1;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SearchDialog ) );
			Basis.Windows.Forms.Validation.ValidationRuleNotNull validationRuleNotNull1 = new Basis.Windows.Forms.Validation.ValidationRuleNotNull();
			this.ctlTools = new ToolStrip();
			this.btnFindPrevious = new System.Windows.Forms.ToolStripButton();
			this.btnFindNext = new System.Windows.Forms.ToolStripButton();
			this.btnCancel = new System.Windows.Forms.ToolStripButton();
			this.toolStripValidationVisualizer1 = new Basis.Windows.Forms.Validation.ToolStripValidationVisualizer();
			this.validationProvider = new ValidationProvider();
			this.txtNeedle = new TextBox();
			this.lblNeedle = new Label();
			this.lblSearchColumn = new Label();
			this.cboSearchColumn = new ComboBox();
			this.chkWholeWord = new CheckBox();
			this.chkMatchCase = new CheckBox();
			this.ctlTools.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlTools
			// 
			this.ctlTools.CanOverflow = false;
			this.ctlTools.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.btnFindPrevious,
				this.btnFindNext,
				this.btnCancel,
				this.toolStripValidationVisualizer1} );
			this.ctlTools.Location = new System.Drawing.Point( 0, 0 );
			this.ctlTools.Name = "ctlTools";
			this.ctlTools.Size = new System.Drawing.Size( 350, 25 );
			this.ctlTools.TabIndex = 0;
			// 
			// btnFindPrevious
			// 
			this.btnFindPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnFindPrevious.Image = ( (System.Drawing.Image)( resources.GetObject( "btnFindPrevious.Image" ) ) );
			this.btnFindPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnFindPrevious.Name = "btnFindPrevious";
			this.btnFindPrevious.Size = new System.Drawing.Size( 23, 22 );
			this.btnFindPrevious.Text = "Vorherige suchen";
			// 
			// btnFindNext
			// 
			this.btnFindNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnFindNext.Image = ( (System.Drawing.Image)( resources.GetObject( "btnFindNext.Image" ) ) );
			this.btnFindNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size( 23, 22 );
			this.btnFindNext.Text = "Weitersuchen";
			// 
			// btnCancel
			// 
			this.btnCancel.Image = ( (System.Drawing.Image)( resources.GetObject( "btnCancel.Image" ) ) );
			this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size( 79, 22 );
			this.btnCancel.Text = "Abbrechen";
			// 
			// toolStripValidationVisualizer1
			// 
			this.toolStripValidationVisualizer1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripValidationVisualizer1.AutoSize = false;
			this.toolStripValidationVisualizer1.BackColor = System.Drawing.Color.FromArgb( 0, 255, 255, 255 );
			this.toolStripValidationVisualizer1.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "toolStripValidationVisualizer1.BackgroundImage" ) ) );
			this.toolStripValidationVisualizer1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.toolStripValidationVisualizer1.Name = "toolStripValidationVisualizer1";
			this.toolStripValidationVisualizer1.Provider = this.validationProvider;
			this.toolStripValidationVisualizer1.Size = new System.Drawing.Size( 20, 20 );
			// 
			// txtNeedle
			// 
			this.txtNeedle.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
			this.txtNeedle.Location = new System.Drawing.Point( 109, 39 );
			this.txtNeedle.Multiline = false;
			this.txtNeedle.Name = "txtNeedle";
			this.txtNeedle.NullText = null;
			this.txtNeedle.ReadOnly = false;
			this.txtNeedle.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.txtNeedle.Size = new System.Drawing.Size( 229, 20 );
			this.txtNeedle.TabIndex = 2;
			this.txtNeedle.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			validationRuleNotNull1.Weight = ErrorWeightTypes.Error;
			this.validationProvider.GetValidationRules( this.txtNeedle ).Add( validationRuleNotNull1 );
			// 
			// lblNeedle
			// 
			this.lblNeedle.AutoSize = true;
			this.lblNeedle.Extendee = this.txtNeedle;
			this.lblNeedle.Location = new System.Drawing.Point( 12, 42 );
			this.lblNeedle.Name = "lblNeedle";
			this.lblNeedle.Size = new System.Drawing.Size( 71, 13 );
			this.lblNeedle.TabIndex = 1;
			this.lblNeedle.Text = "Suchen nach";
			// 
			// lblSearchColumn
			// 
			this.lblSearchColumn.AutoSize = true;
			this.lblSearchColumn.Extendee = this.cboSearchColumn;
			this.lblSearchColumn.Location = new System.Drawing.Point( 12, 68 );
			this.lblSearchColumn.Name = "lblSearchColumn";
			this.lblSearchColumn.Size = new System.Drawing.Size( 55, 13 );
			this.lblSearchColumn.TabIndex = 3;
			this.lblSearchColumn.Text = "Suchen in";
			// 
			// cboSearchColumn
			// 
			this.cboSearchColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSearchColumn.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
			this.cboSearchColumn.FormattingEnabled = false;
			this.cboSearchColumn.Location = new System.Drawing.Point( 109, 65 );
			this.cboSearchColumn.Name = "cboSearchColumn";
			this.cboSearchColumn.Size = new System.Drawing.Size( 229, 20 );
			this.cboSearchColumn.Sorted = false;
			this.cboSearchColumn.TabIndex = 4;
			// 
			// chkWholeWord
			// 
			this.chkWholeWord.AutoSize = true;
			this.chkWholeWord.Location = new System.Drawing.Point( 109, 100 );
			this.chkWholeWord.Name = "chkWholeWord";
			this.chkWholeWord.Size = new System.Drawing.Size( 126, 17 );
			this.chkWholeWord.TabIndex = 5;
			this.chkWholeWord.Text = "Ganzes Wort suchen";
			this.chkWholeWord.UseVisualStyleBackColor = true;
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.AutoSize = true;
			this.chkMatchCase.Location = new System.Drawing.Point( 109, 123 );
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size( 180, 17 );
			this.chkMatchCase.TabIndex = 6;
			this.chkMatchCase.Text = "Groß-/Kleinschreibung beachten";
			this.chkMatchCase.UseVisualStyleBackColor = true;
			// 
			// SearchDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 350, 151 );
			this.Controls.Add( this.chkMatchCase );
			this.Controls.Add( this.chkWholeWord );
			this.Controls.Add( this.cboSearchColumn );
			this.Controls.Add( this.lblSearchColumn );
			this.Controls.Add( this.txtNeedle );
			this.Controls.Add( this.lblNeedle );
			this.Controls.Add( this.ctlTools );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSearch";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Suche in der Ansicht";
			this.ctlTools.ResumeLayout( false );
			this.ctlTools.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion
	}
}

namespace Basis.Windows.Forms.Browser
{
    partial class ConfigurationDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ToolStrip toolStrip;
        private Basis.Windows.Forms.TabStrip.TabStrip tabStrip;
        private Basis.Windows.Forms.TabStrip.TabStripPage tpgColumns;
        private System.Windows.Forms.Panel panel;
        private SplitContainer splitContainer;
        private TreeView treeView;
        private BackgroundPanel backgroundPanel;
        private System.Windows.Forms.ColumnHeader colColumn;
        private Label lblColumn;
        private TextBox txtColumn;
        private CheckBox chkFixed;
        private CheckBox chkVisible;
        private ComboBox cboAlignment;
        private Label lblAlignment;
        private Label lblSummary;
        private Label lblFormat;
        private Label lblDescription;
        private Label lblCaption;
        private TextBox txtSummary;
        private TextBox txtFormat;
        private TextBox txtDescription;
        private TextBox txtCaption;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnCancel;
        private ValidationProvider validationProvider;
        private Basis.Windows.Forms.Validation.ToolStripValidationVisualizer itmVisualizer;
        private System.Windows.Forms.PictureBox picColumnHeader;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationDialog));
            Basis.Windows.Forms.Validation.ValidationRuleNotNull validationRuleNotNull1 = new Basis.Windows.Forms.Validation.ValidationRuleNotNull();
            this.toolStrip = new ToolStrip();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.itmVisualizer = new Basis.Windows.Forms.Validation.ToolStripValidationVisualizer();
            this.validationProvider = new ValidationProvider();
            this.txtCaption = new TextBox();
            this.txtColumn = new TextBox();
            this.tabStrip = new Basis.Windows.Forms.TabStrip.TabStrip();
            this.tpgColumns = new Basis.Windows.Forms.TabStrip.TabStripPage();
            this.splitContainer = new SplitContainer();
            this.treeView = new TreeView();
            this.backgroundPanel = new Basis.Windows.Forms.BackgroundPanel();
            this.picColumnHeader = new System.Windows.Forms.PictureBox();
            this.chkFixed = new CheckBox();
            this.chkVisible = new CheckBox();
            this.cboAlignment = new ComboBox();
            this.lblAlignment = new Label();
            this.lblSummary = new Label();
            this.txtSummary = new TextBox();
            this.lblFormat = new Label();
            this.txtFormat = new TextBox();
            this.lblDescription = new Label();
            this.txtDescription = new TextBox();
            this.lblCaption = new Label();
            this.lblColumn = new Label();
            this.colColumn = new System.Windows.Forms.ColumnHeader();
            this.panel = new System.Windows.Forms.Panel();
            this.toolStrip.SuspendLayout();
            this.tabStrip.SuspendLayout();
            this.tpgColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.backgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picColumnHeader)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.btnCancel,
            this.itmVisualizer});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(573, 25);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnSave
            // 
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.Name = "btnSave";
            this.btnSave.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.btnSave.Size = new System.Drawing.Size(157, 22);
            this.btnSave.Text = "Speichern und Schließen";
            this.btnSave.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.btnCancel.Size = new System.Drawing.Size(85, 22);
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // itmVisualizer
            // 
            this.itmVisualizer.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.itmVisualizer.AutoSize = false;
            this.itmVisualizer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.itmVisualizer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("itmVisualizer.BackgroundImage")));
            this.itmVisualizer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.itmVisualizer.Name = "itmVisualizer";
            this.itmVisualizer.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.itmVisualizer.Provider = this.validationProvider;
            this.itmVisualizer.Size = new System.Drawing.Size(22, 22);
            // 
            // txtCaption
            // 
            this.txtCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtCaption.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtCaption.Location = new System.Drawing.Point(134, 30);
            this.txtCaption.MaxLength = 32767;
            this.txtCaption.Multiline = false;
            this.txtCaption.Name = "txtCaption";
            this.txtCaption.NullText = null;
            this.txtCaption.PasswordChar = '\0';
            this.txtCaption.ReadOnly = false;
            this.txtCaption.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtCaption.Size = new System.Drawing.Size(212, 20);
            this.txtCaption.TabIndex = 4;
            this.txtCaption.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            validationRuleNotNull1.Weight = ErrorWeightTypes.Error;
            this.validationProvider.GetValidationRules(this.txtCaption).Add(validationRuleNotNull1);
            this.txtCaption.TextChanged += new System.EventHandler(this.OnCaptionTextChanged);
            // 
            // txtColumn
            // 
            this.txtColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtColumn.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtColumn.Location = new System.Drawing.Point(134, 4);
            this.txtColumn.MaxLength = 32767;
            this.txtColumn.Multiline = false;
            this.txtColumn.Name = "txtColumn";
            this.txtColumn.NullText = null;
            this.txtColumn.PasswordChar = '\0';
            this.txtColumn.ReadOnly = true;
            this.txtColumn.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtColumn.Size = new System.Drawing.Size(212, 20);
            this.txtColumn.TabIndex = 2;
            this.txtColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.validationProvider.GetValidationRules(this.txtColumn).Add(validationRuleNotNull1);
            // 
            // tabStrip
            // 
            this.tabStrip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tabStrip.Location = new System.Drawing.Point(2, 2);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.NewPageButtonTip = "";
            this.tabStrip.SelectedIndex = 0;
            this.tabStrip.ShowCloseButton = false;
            this.tabStrip.ShowNewPageButton = false;
            this.tabStrip.Size = new System.Drawing.Size(569, 338);
            this.tabStrip.TabIndex = 0;
            this.tabStrip.TabPages.Add(this.tpgColumns);
            this.tabStrip.TabStop = false;
            this.tabStrip.Text = "tabStrip";
            // 
            // tpgColumns
            // 
            this.tpgColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tpgColumns.Closable = false;
            this.tpgColumns.Controls.Add(this.splitContainer);
            this.tpgColumns.Icon = null;
            this.tpgColumns.Key = "380183a5-c9c0-4f9c-9536-9fa61c0a9d24";
            this.tpgColumns.Location = new System.Drawing.Point(3, 28);
            this.tpgColumns.Name = "tpgColumns";
            this.tpgColumns.Size = new System.Drawing.Size(563, 308);
            this.tpgColumns.TabIndex = 1;
            this.tpgColumns.Text = "Spalteneigenschaften";
            this.tpgColumns.ToolTipText = null;
            this.tpgColumns.VisibleIndex = 0;
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            this.splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(2, 2, 0, 2);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.backgroundPanel);
            this.splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this.splitContainer.Size = new System.Drawing.Size(563, 308);
            this.splitContainer.SplitterDistance = 207;
            this.splitContainer.TabIndex = 5;
            // 
            // treeView
            // 
            this.treeView.AutoCheckChilds = true;
            this.treeView.AutoCheckParents = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.treeView.ImageList = null;
            this.treeView.LabelEdit = false;
            this.treeView.Location = new System.Drawing.Point(2, 2);
            this.treeView.Name = "treeView";
            this.treeView.ReadOnly = false;
            this.treeView.Size = new System.Drawing.Size(205, 304);
            this.treeView.StateImageList = null;
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnTreeViewNodeMouseClick);
            // 
            // backgroundPanel
            // 
            this.backgroundPanel.BackColor = System.Drawing.SystemColors.Control;
            this.backgroundPanel.Controls.Add(this.picColumnHeader);
            this.backgroundPanel.Controls.Add(this.chkFixed);
            this.backgroundPanel.Controls.Add(this.chkVisible);
            this.backgroundPanel.Controls.Add(this.cboAlignment);
            this.backgroundPanel.Controls.Add(this.lblAlignment);
            this.backgroundPanel.Controls.Add(this.lblSummary);
            this.backgroundPanel.Controls.Add(this.lblFormat);
            this.backgroundPanel.Controls.Add(this.lblDescription);
            this.backgroundPanel.Controls.Add(this.lblCaption);
            this.backgroundPanel.Controls.Add(this.lblColumn);
            this.backgroundPanel.Controls.Add(this.txtSummary);
            this.backgroundPanel.Controls.Add(this.txtFormat);
            this.backgroundPanel.Controls.Add(this.txtDescription);
            this.backgroundPanel.Controls.Add(this.txtCaption);
            this.backgroundPanel.Controls.Add(this.txtColumn);
            this.backgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backgroundPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.backgroundPanel.Location = new System.Drawing.Point(0, 2);
            this.backgroundPanel.Name = "backgroundPanel";
            this.backgroundPanel.Size = new System.Drawing.Size(350, 304);
            this.backgroundPanel.TabIndex = 0;
            // 
            // picColumnHeader
            // 
            this.picColumnHeader.Location = new System.Drawing.Point(138, 35);
            this.picColumnHeader.Name = "picColumnHeader";
            this.picColumnHeader.Size = new System.Drawing.Size(16, 12);
            this.picColumnHeader.TabIndex = 16;
            this.picColumnHeader.TabStop = false;
            // 
            // chkFixed
            // 
            this.chkFixed.AutoSize = true;
            this.chkFixed.Location = new System.Drawing.Point(134, 106);
            this.chkFixed.Name = "chkFixed";
            this.chkFixed.Size = new System.Drawing.Size(96, 17);
            this.chkFixed.TabIndex = 14;
            this.chkFixed.Text = "Spalte ist fixiert";
            this.chkFixed.UseVisualStyleBackColor = true;
            this.chkFixed.CheckedChanged += new System.EventHandler(this.OnFixedCheckedChanged);
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(134, 83);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(109, 17);
            this.chkVisible.TabIndex = 13;
            this.chkVisible.Text = "Spalte ist sichtbar";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.OnVisibleCheckedChanged);
            // 
            // cboAlignment
            // 
            this.cboAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cboAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAlignment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cboAlignment.Location = new System.Drawing.Point(134, 56);
            this.cboAlignment.MaxLength = 32767;
            this.cboAlignment.Name = "cboAlignment";
            this.cboAlignment.Size = new System.Drawing.Size(212, 21);
            this.cboAlignment.TabIndex = 12;
            this.cboAlignment.SelectedIndexChanged += new System.EventHandler(this.OnAlignmentSelectedIndexChanged);
            // 
            // lblAlignment
            // 
            this.lblAlignment.AutoSize = true;
            this.lblAlignment.Extendee = this.cboAlignment;
            this.lblAlignment.Location = new System.Drawing.Point(4, 59);
            this.lblAlignment.Name = "lblAlignment";
            this.lblAlignment.Size = new System.Drawing.Size(66, 13);
            this.lblAlignment.TabIndex = 11;
            this.lblAlignment.Text = "Ausrichtung:";
            // 
            // lblSummary
            // 
            this.lblSummary.AutoSize = true;
            this.lblSummary.Extendee = this.txtSummary;
            this.lblSummary.Location = new System.Drawing.Point(4, 199);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(68, 13);
            this.lblSummary.TabIndex = 9;
            this.lblSummary.Text = "Summierung:";
            this.lblSummary.Visible = false;
            // 
            // txtSummary
            // 
            this.txtSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtSummary.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtSummary.Location = new System.Drawing.Point(134, 196);
            this.txtSummary.MaxLength = 32767;
            this.txtSummary.Multiline = false;
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.NullText = null;
            this.txtSummary.PasswordChar = '\0';
            this.txtSummary.ReadOnly = true;
            this.txtSummary.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSummary.Size = new System.Drawing.Size(212, 20);
            this.txtSummary.TabIndex = 10;
            this.txtSummary.TabStop = false;
            this.txtSummary.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSummary.Visible = false;
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Extendee = this.txtFormat;
            this.lblFormat.Location = new System.Drawing.Point(4, 173);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(71, 13);
            this.lblFormat.TabIndex = 7;
            this.lblFormat.Text = "Formatierung:";
            this.lblFormat.Visible = false;
            // 
            // txtFormat
            // 
            this.txtFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtFormat.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtFormat.Location = new System.Drawing.Point(134, 170);
            this.txtFormat.MaxLength = 32767;
            this.txtFormat.Multiline = false;
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.NullText = null;
            this.txtFormat.PasswordChar = '\0';
            this.txtFormat.ReadOnly = true;
            this.txtFormat.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtFormat.Size = new System.Drawing.Size(212, 20);
            this.txtFormat.TabIndex = 8;
            this.txtFormat.TabStop = false;
            this.txtFormat.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFormat.Visible = false;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Extendee = this.txtDescription;
            this.lblDescription.Location = new System.Drawing.Point(4, 147);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(75, 13);
            this.lblDescription.TabIndex = 5;
            this.lblDescription.Text = "Beschreibung:";
            this.lblDescription.Visible = false;
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtDescription.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtDescription.Location = new System.Drawing.Point(134, 144);
            this.txtDescription.MaxLength = 32767;
            this.txtDescription.Multiline = false;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.NullText = null;
            this.txtDescription.PasswordChar = '\0';
            this.txtDescription.ReadOnly = false;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtDescription.Size = new System.Drawing.Size(212, 20);
            this.txtDescription.TabIndex = 6;
            this.txtDescription.TabStop = false;
            this.txtDescription.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDescription.Visible = false;
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Extendee = this.txtCaption;
            this.lblCaption.Location = new System.Drawing.Point(4, 33);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(69, 13);
            this.lblCaption.TabIndex = 3;
            this.lblCaption.Text = "Beschriftung:";
            // 
            // lblColumn
            // 
            this.lblColumn.AutoSize = true;
            this.lblColumn.Extendee = this.txtColumn;
            this.lblColumn.Location = new System.Drawing.Point(4, 7);
            this.lblColumn.Name = "lblColumn";
            this.lblColumn.Size = new System.Drawing.Size(72, 13);
            this.lblColumn.TabIndex = 1;
            this.lblColumn.Text = "Spaltenname:";
            // 
            // colColumn
            // 
            this.colColumn.Text = "Spalte";
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.Transparent;
            this.panel.Controls.Add(this.tabStrip);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 25);
            this.panel.Name = "panel";
            this.panel.Padding = new System.Windows.Forms.Padding(2);
            this.panel.Size = new System.Drawing.Size(573, 342);
            this.panel.TabIndex = 1;
            // 
            // ConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 367);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolStrip);
            this.MinimizeBox = false;
            this.Name = "ConfigurationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ansichtskonfiguration";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.tabStrip.ResumeLayout(false);
            this.tpgColumns.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.backgroundPanel.ResumeLayout(false);
            this.backgroundPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picColumnHeader)).EndInit();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}

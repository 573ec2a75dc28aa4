namespace Basis.Windows.Forms
{
  partial class ExportDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.btnSave = new System.Windows.Forms.ToolStripButton();
      this.btnCancel = new System.Windows.Forms.ToolStripButton();
      this.pnlContainer = new Basis.Windows.Forms.ChangeMonitoring.ChangeMonitorContainer();
      this.pnlFileInfo = new Basis.Windows.Forms.BackgroundPanel();
      this.chkBIncludeGrandTotal = new System.Windows.Forms.CheckBox();
      this.lblOutput = new System.Windows.Forms.Label();
      this.llblLink = new System.Windows.Forms.LinkLabel();
      this.prbProgress = new System.Windows.Forms.ProgressBar();
      this.sepProgress = new Basis.Windows.Forms.SeparationBar();
      this.sepOutput = new Basis.Windows.Forms.SeparationBar();
      this.txtFilename = new Basis.Windows.Forms.TextBoxButton();
      this.lblFilename = new System.Windows.Forms.Label();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.toolStrip.SuspendLayout();
      this.pnlContainer.SuspendLayout();
      this.pnlFileInfo.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip
      // 
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.btnCancel});
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(466, 25);
      this.toolStrip.Stretch = true;
      this.toolStrip.TabIndex = 0;
      this.toolStrip.Text = "toolStrip1";
      this.toolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
      // 
      // btnSave
      // 
      this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
      this.btnSave.Name = "btnSave";
      this.btnSave.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.btnSave.Size = new System.Drawing.Size(79, 22);
      this.btnSave.Text = "Speichern";
      // 
      // btnCancel
      // 
      this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.btnCancel.Size = new System.Drawing.Size(85, 22);
      this.btnCancel.Text = "Abbrechen";
      // 
      // pnlContainer
      // 
      this.pnlContainer.Controls.Add(this.pnlFileInfo);
      this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlContainer.Location = new System.Drawing.Point(0, 25);
      this.pnlContainer.Name = "pnlContainer";
      this.pnlContainer.Provider = null;
      this.pnlContainer.Size = new System.Drawing.Size(466, 246);
      this.pnlContainer.TabIndex = 1;
      // 
      // pnlFileInfo
      // 
      this.pnlFileInfo.BackColor = System.Drawing.SystemColors.Control;
      this.pnlFileInfo.Controls.Add(this.chkBIncludeGrandTotal);
      this.pnlFileInfo.Controls.Add(this.lblOutput);
      this.pnlFileInfo.Controls.Add(this.llblLink);
      this.pnlFileInfo.Controls.Add(this.prbProgress);
      this.pnlFileInfo.Controls.Add(this.sepProgress);
      this.pnlFileInfo.Controls.Add(this.sepOutput);
      this.pnlFileInfo.Controls.Add(this.txtFilename);
      this.pnlFileInfo.Controls.Add(this.lblFilename);
      this.pnlFileInfo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlFileInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.pnlFileInfo.Location = new System.Drawing.Point(2, 2);
      this.pnlFileInfo.Name = "pnlFileInfo";
      this.pnlFileInfo.Size = new System.Drawing.Size(462, 242);
      this.pnlFileInfo.TabIndex = 0;
      // 
      // chkBIncludeGrandTotal
      // 
      this.chkBIncludeGrandTotal.Checked = true;
      this.chkBIncludeGrandTotal.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkBIncludeGrandTotal.Location = new System.Drawing.Point(120, 65);
      this.chkBIncludeGrandTotal.Name = "chkBIncludeGrandTotal";
      this.chkBIncludeGrandTotal.Size = new System.Drawing.Size(229, 23);
      this.chkBIncludeGrandTotal.TabIndex = 7;
      this.chkBIncludeGrandTotal.Text = "Export beinhaltet Summe aller Beträge";
      this.chkBIncludeGrandTotal.UseVisualStyleBackColor = false;
      this.chkBIncludeGrandTotal.Visible = false;
      // 
      // lblOutput
      // 
      this.lblOutput.Location = new System.Drawing.Point(10, 157);
      this.lblOutput.Name = "lblOutput";
      this.lblOutput.Size = new System.Drawing.Size(442, 39);
      this.lblOutput.TabIndex = 6;
      this.lblOutput.Text = "Ihre Daten wurden erfolgreich in unten angegebene Datei exportiert.";
      this.lblOutput.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.lblOutput.Visible = false;
      // 
      // llblLink
      // 
      this.llblLink.Location = new System.Drawing.Point(10, 200);
      this.llblLink.Name = "llblLink";
      this.llblLink.Size = new System.Drawing.Size(442, 35);
      this.llblLink.TabIndex = 5;
      this.llblLink.TabStop = true;
      this.llblLink.Text = "Dateiname";
      this.llblLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.llblLink.Visible = false;
      this.llblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblLink_LinkClicked);
      // 
      // prbProgress
      // 
      this.prbProgress.Location = new System.Drawing.Point(10, 120);
      this.prbProgress.Name = "prbProgress";
      this.prbProgress.Size = new System.Drawing.Size(442, 23);
      this.prbProgress.TabIndex = 4;
      // 
      // sepProgress
      // 
      this.sepProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.sepProgress.Location = new System.Drawing.Point(10, 94);
      this.sepProgress.Name = "sepProgress";
      this.sepProgress.Size = new System.Drawing.Size(442, 20);
      this.sepProgress.TabIndex = 3;
      this.sepProgress.Text = "Fortschritt";
      // 
      // sepOutput
      // 
      this.sepOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.sepOutput.Location = new System.Drawing.Point(10, 13);
      this.sepOutput.Name = "sepOutput";
      this.sepOutput.Size = new System.Drawing.Size(442, 20);
      this.sepOutput.TabIndex = 0;
      this.sepOutput.Text = "Ausgabe";
      // 
      // txtFilename
      // 
      this.txtFilename.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
      this.txtFilename.CommandEnabled = true;
      this.txtFilename.CommandIcon = null;
      this.txtFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.txtFilename.Location = new System.Drawing.Point(120, 39);
      this.txtFilename.MaxLength = 32767;
      this.txtFilename.Multiline = false;
      this.txtFilename.Name = "txtFilename";
      this.txtFilename.NullText = "Bitte Zieldatei eingeben...";
      this.txtFilename.PasswordChar = '\0';
      this.txtFilename.ReadOnly = true;
      this.txtFilename.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.txtFilename.Size = new System.Drawing.Size(332, 20);
      this.txtFilename.TabIndex = 2;
      this.txtFilename.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this.txtFilename.ButtonClicked += new System.EventHandler(this.txtFilename_ButtonClicked);
      this.txtFilename.TextChanged += new System.EventHandler(this.txtFilename_TextChanged);
      // 
      // lblFilename
      // 
      this.lblFilename.AutoSize = true;
      this.lblFilename.Location = new System.Drawing.Point(7, 42);
      this.lblFilename.Name = "lblFilename";
      this.lblFilename.Size = new System.Drawing.Size(72, 13);
      this.lblFilename.TabIndex = 1;
      this.lblFilename.Text = "Ausgabedatei";
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.RestoreDirectory = true;
      // 
      // ExportDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(466, 271);
      this.Controls.Add(this.pnlContainer);
      this.Controls.Add(this.toolStrip);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ExportDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Ausgabe";
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.pnlContainer.ResumeLayout(false);
      this.pnlFileInfo.ResumeLayout(false);
      this.pnlFileInfo.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}

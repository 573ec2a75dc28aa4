/*
 * Lets the user pick a target file, runs an export through an IExport object and then shows the
 * outcome with a link to the written file. Assigning Export connects the exporter's progress
 * callback to the progress bar and fills in the progress maximum and the last file name. Save
 * stays disabled until the filename box holds text. The Enter and Escape keys go through the same
 * toolbar handler as clicks on the buttons.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win;


namespace Basis.Windows.Forms
{
  /// <summary>
  /// Dialog zum Anzeigen und Steuern von Exporten von Listen.
  /// </summary>
  public partial class ExportDialog : DefaultKeyForm
  {
    #region Private Variables

    /// <summary>
    /// Set through Export; the file picker and the export code read it without a null check, so
    /// Export must be assigned before the user interacts.
    /// </summary>
    private Export.IExport _Exporter;
    private ChangeMonitoring.ChangeMonitorContainer pnlContainer;
    private BackgroundPanel pnlFileInfo;
    private TextBoxButton txtFilename;
    private System.Windows.Forms.Label lblFilename;
    private SeparationBar sepProgress;
    private SeparationBar sepOutput;
    private ProgressBar prbProgress;
    private System.Windows.Forms.Label lblOutput;
    private LinkLabel llblLink;
    private System.Windows.Forms.ToolStrip toolStrip;
    private ToolStripButton btnSave;
    private ToolStripButton btnCancel;
    private SaveFileDialog saveFileDialog;
    private System.Windows.Forms.CheckBox chkBIncludeGrandTotal;

    #endregion

    #region Public Methods

    public ExportDialog()
    {
      InitializeComponent();
      // Save starts disabled; txtFilename_TextChanged turns it on once the filename box is
      // non-empty.
      btnSave.Enabled = false;
    }
    

    #endregion

    #region Public Properties

    /// <summary>
    /// Definiert den Exportvorgang.
    /// </summary>
    public Basis.Windows.Forms.Export.IExport Export
    {
      get { return _Exporter; }
      set
      {
        _Exporter = value;
        if (_Exporter != null)
        {
          // A callback already on the exporter is kept; only when it has none does this dialog's
          // progress bar become the target.
          if (_Exporter.SetStateMethod == null)
            _Exporter.SetStateMethod = new Export.SetExportState(this.SetExportState);
          prbProgress.Maximum = _Exporter.MaximumValue;
          // Assigning the text raises TextChanged, so a non-empty LastFile enables Save right
          // away.
          txtFilename.Text = _Exporter.LastFile;
        }
      }
    }

    public Boolean SummaryCheckboxVisible
    {
      get { return chkBIncludeGrandTotal.Visible; }
      set { chkBIncludeGrandTotal.Visible = value; }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Only stepValue is shown; it must lie between 0 and the bar's Maximum, or ProgressBar throws.
    /// </summary>
    private void SetExportState(int stepValue, string infoMsg)
    {
      prbProgress.Value = stepValue;
    }

    #endregion

    #region Protected Methods
    #region Overrides

    protected override void OnAcceptButtonClicked()
    {
      // Setting DialogResult to None keeps the dialog open when the key's button is disabled.
      if (!(btnSave.Enabled))
        this.DialogResult = DialogResult.None;
      else
        toolStrip_ItemClicked(toolStrip, new ToolStripItemClickedEventArgs(btnSave));
    }

    protected override void OnCancelButtonClicked()
    {
      if (!(btnCancel.Enabled))
        this.DialogResult = DialogResult.None;
      else
        toolStrip_ItemClicked(toolStrip, new ToolStripItemClickedEventArgs(btnCancel));
    }

    #endregion
    #endregion

    #region Event-(Handler)-Methods

    private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Save runs the export and leaves the dialog open to show the result; Cancel closes it.
      if (e.ClickedItem == btnSave)
        OnStartExport();
      else if (e.ClickedItem == btnCancel)
        DialogResult = DialogResult.Cancel;
    }

    private void txtFilename_ButtonClicked(object sender, EventArgs e)
    {
      saveFileDialog.InitialDirectory = _Exporter.DefaultPath;
      saveFileDialog.FileName = _Exporter.LastFile;
      saveFileDialog.Filter = _Exporter.FileFilter;
      // The box changes only on OK; cancelling the picker keeps the previous name.
      if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
        txtFilename.Text = saveFileDialog.FileName;
    }

    private void llblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      OnExecuteLink(e.Link);
    }

    private void txtFilename_TextChanged(object sender, EventArgs e)
    {
      btnSave.Enabled = !String.IsNullOrEmpty(txtFilename.Text);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Startet den Export.
    /// </summary>
    protected virtual void OnStartExport()
    {
      bool result;
      // The checkbox value is passed only while SummaryCheckboxVisible has made it visible.
      if(chkBIncludeGrandTotal.Visible)
        result = _Exporter.Run(txtFilename.Text, chkBIncludeGrandTotal.Checked);
      else
        result = _Exporter.Run(txtFilename.Text);

      // The link appears only when Run returns true, while the result message is shown either way.
      prbProgress.Visible = false;
      llblLink.Visible = result;
      llblLink.Text = _Exporter.LastFile;
      lblOutput.Visible = true;
      lblOutput.Text = _Exporter.ResultMessage;
    }

    protected virtual void OnExecuteLink(LinkLabel.Link link)
    {
      // The process is started with the exporter's LastFile, the same text the link displays.
      Process process = new Process();
      process.StartInfo.FileName = _Exporter.LastFile;
      process.Start();
    }

    #endregion

  }
}

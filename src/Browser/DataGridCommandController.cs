/*
 * Builds the toolbar command tree for a DataGridView (search, the export menu and the view menu)
 * and routes every command's Executed event through a single dispatcher. Keys from
 * DataGridCommandKeys connect building, lookup and dispatch. Saved views appear as extra View-menu
 * entries whose keys follow VIEW_COMMAND, and HandleViewCommand parses those keys back to a view
 * id. When the grid is populated, when its filter changes, or when Refresh is called, the
 * controller re-enables commands by row count and band depth, and rewrites the grid's row-count
 * text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Basis.Windows.Forms.Export;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser {
  internal class DataGridCommandController {
    /// <summary>
    /// Both placeholders are replaced in UpdateGridText. The singular form is picked when exactly
    /// one row is visible.
    /// </summary>
    private const string TEMPLATE = "{ROWCURRENT} von {ROWCOUNT} Datensätze(n)";
    private const string TEMPLATESINGULAR = "{ROWCURRENT} von {ROWCOUNT} Datensatz";

    /// <summary>
    /// The backslash is escaped, so for identity 12 the key is "&lt;View\12&gt;". Its first six
    /// characters, "&lt;View\", mark view entries in RefreshViewCommands.
    /// </summary>
    internal const string VIEW_COMMAND = "<View\\{0}>";
    private Basis.Windows.Forms.Commands.CommandCollection _Commands;
    private readonly DataGridView _Grid;
    private readonly SearchUtility _SearchUtility;

    /// <summary>
    /// Both subscribed events lead to the same revalidation and text update. Initialize must run
    /// before the first event, because ValidateCommands indexes _Commands.
    /// </summary>
    internal DataGridCommandController(DataGridView grid) {
      _Grid = grid;
      _Grid.Populated += OnGridPopulated;
      _Grid.AfterFilterChanged += OnAfterFilterChanged;
      _SearchUtility = new SearchUtility(grid);

      Initialize();
    }

    internal void Refresh() {
      // Passes a null sender, which the handler ignores.
      OnGridPopulated(null, EventArgs.Empty);
    }

    public Basis.Windows.Forms.Commands.CommandCollection Commands {
      get { return _Commands; }
    }

    private void Initialize() {
      // The top-level keys here must match DataGridCommandKeys.CMD_EXPORT ("Export") and CMD_VIEW
      // ("View"). ValidateCommands and RefreshViewCommands look the menus up by those keys.
      _Commands = new Basis.Windows.Forms.Commands.CommandCollection {
                             BuildCommand(DataGridCommandKeys.CMD_SEARCH,
              Basis.Windows.Forms.Resources.Strings.DGV_Search,
              Keys.F | Keys.Control,
              Basis.Windows.Forms.Resources.Images.Search),
                             new Basis.Windows.Forms.Commands.CommandSeparator("DGV_SEP1")
                           };

      // build export menu
      var exportMenu = new Basis.Windows.Forms.Commands.CommandButton("Export",
              Basis.Windows.Forms.Resources.Strings.DGV_Export);
      // The export commands' keys are matched in OnExecuteCommand. The file-type keys are also
      // matched in GetExport.
      exportMenu.Commands.Add(BuildCommand(
              DataGridCommandKeys.CMD_EXPORTPDF,
              Basis.Windows.Forms.Resources.Strings.DGV_ExportPDF,
              Keys.None,
              Basis.Windows.Forms.Resources.Images.ExportPDF));
      exportMenu.Commands.Add(BuildCommand(
              DataGridCommandKeys.CMD_EXPORTXLS,
              Basis.Windows.Forms.Resources.Strings.DGV_ExportExcel,
              Keys.None,
              Basis.Windows.Forms.Resources.Images.ExportExcel));
      exportMenu.Commands.Add(BuildCommand(
              DataGridCommandKeys.CMD_EXPORTCSV,
              Basis.Windows.Forms.Resources.Strings.DGV_ExportCSV,
              Keys.None));
      exportMenu.Commands.Add(BuildCommand(
              DataGridCommandKeys.CMD_EXPORTXML,
              Basis.Windows.Forms.Resources.Strings.DGV_ExportXml,
              Keys.None));
      exportMenu.Commands.Add(new Basis.Windows.Forms.Commands.CommandSeparator("DGV_SEPExp1"));
      exportMenu.Commands.Add(BuildCommand(
              DataGridCommandKeys.CMD_EXPORTPRINTPREVIEW,
              Basis.Windows.Forms.Resources.Strings.DGV_ExportPrintPreview,
              Keys.None));
      exportMenu.Commands.Add(BuildCommand(
              DataGridCommandKeys.CMD_EXPORTPRINTER,
              Basis.Windows.Forms.Resources.Strings.DGV_ExportPrinter,
              Keys.None,
              Basis.Windows.Forms.Resources.Images.Print));

      _Commands.Add(exportMenu);
      _Commands.Add(new Basis.Windows.Forms.Commands.CommandSeparator("DGV_SEP2"));

      // build view menu
      var viewMenu = new Basis.Windows.Forms.Commands.CommandButton("View",
              Basis.Windows.Forms.Resources.Strings.DGV_View);
      viewMenu.Commands.Add(BuildCommand(DataGridCommandKeys.CMD_CONFIG,
              Basis.Windows.Forms.Resources.Strings.DGV_Config,
              Keys.None,
              Basis.Windows.Forms.Resources.Images.Options));
      viewMenu.Commands.Add(BuildCommand(DataGridCommandKeys.CMD_SAVECONFIG,
              Basis.Windows.Forms.Resources.Strings.DGV_SaveConfig,
              Keys.None));
      viewMenu.Commands.Add(new Basis.Windows.Forms.Commands.CommandSeparator("DGV_SEP3"));
      viewMenu.Commands.Add(BuildCommand(DataGridCommandKeys.CMD_RESETCONFIG,
              Basis.Windows.Forms.Resources.Strings.DGV_ResetConfig,
              Keys.None));
      // The view menu ends with a separator. RefreshViewCommands appends the saved views after it.
      viewMenu.Commands.Add(new Basis.Windows.Forms.Commands.CommandSeparator("DGV_SEP4"));

      _Commands.Add(viewMenu);
    }

    private void ShowSearch() {
      _SearchUtility.Show();
    }

    private void Export(string type) {
      IExport export = GetExport(type);
      // Print and print-preview keys have no IExport, so they never reach the dialog.
      if (export == null) return;

      using (var dialog = new ExportDialog()) {
        dialog.Export = export;

        // A grid not hosted on a form has no owner to centre on, so the dialog centres on the
        // screen.
        if (_Grid.FindForm() == null)
          dialog.StartPosition = FormStartPosition.CenterScreen;

        // The summary checkbox is shown only for PDF and Excel exports, and only when the grid
        // hides its grand-total summary row.
        if(type == DataGridCommandKeys.CMD_EXPORTPDF || type == DataGridCommandKeys.CMD_EXPORTXLS) {
            if (_Grid.HideGrandTotalSummaryRow) {
                dialog.SummaryCheckboxVisible = true;
            }
        }

        dialog.ShowDialog(_Grid.FindForm());
      }
    }

    private void ShowConfiguration() {
      using (var dialog = new ConfigurationDialog()) {
        // Works on a copy so cancelling the dialog leaves the current view, and the stored one,
        // untouched.
        var view = _Grid.LayoutHolder.ViewHandler.Views.Current.Copy();
        _Grid.UpdateView(view);

        dialog.CurrentBandKey = _Grid.CurrentBandKey;
        dialog.View = view;

        if (_Grid.FindForm() == null)
          dialog.StartPosition = FormStartPosition.CenterScreen;

        if (dialog.ShowDialog(_Grid.FindForm()) != DialogResult.OK) return;

        // On OK, only the edited band settings are merged into the current view, and the layout is
        // then reapplied to the grid.
        _Grid.LayoutHolder.ViewHandler.Views.Current.Bands.Merge(dialog.View.Bands);
        _Grid.SetViewLayout(_Grid.LayoutHolder.ViewHandler.Views.Current);
      }
    }

    private void ShowManagement() {
      using (var dialog = new ConfigurationSaveDialog()) {
        dialog.ViewHandler = _Grid.LayoutHolder.ViewHandler;
        dialog.View = _Grid.LayoutHolder.ViewHandler.Views.Current.Copy();
        // The copy's EmployeeId and Identity are cleared, so a view saved under a new name carries
        // neither value over from the current view.
        dialog.View.EmployeeId = null;
        dialog.View.Identity = null;
        dialog.ViewDeleted    += Dialog_ViewDeleted;
        dialog.ViewLoadRequested += Dialog_ViewLoadRequested;

        if(_Grid.FindForm() == null)
          dialog.StartPosition = FormStartPosition.CenterScreen;

        if (dialog.ShowDialog(_Grid.FindForm()) != DialogResult.OK) return;

        // Saving under the name of an existing view updates that view in place, under its Identity.
        var existing = dialog.ViewHandler.Views.Find(dialog.ViewName);
        var view = existing ?? dialog.View;
        view.Name = dialog.ViewName;
        view.PersistFilters = dialog.PersistViewFilters;

        // An Employee view is bound to the handler's EmployeeId, and any other view type gets
        // null.
        view.EmployeeId = dialog.ViewType == ViewTypes.Employee ? dialog.ViewHandler.EmployeeId : new int?();
        _Grid.UpdateView(view);

        // Only a new view that persists successfully is added and gets a menu entry.
        if (!dialog.ViewHandler.Persist(view) || existing != null) return;

        dialog.ViewHandler.Views.Add(view);
        RefreshViewCommands(dialog.ViewHandler.Views);
      }
    }

    /// <summary>
    /// Rebuilds the saved-view entries in the View menu. Entries with the "&lt;View\" prefix are
    /// removed first, then one entry per view is appended. The index moves on only when nothing was
    /// removed, so the item that shifts into slot i is also checked. Fixed items such as
    /// "Configuration" never match the prefix and stay in place.
    /// </summary>
    internal void RefreshViewCommands(ViewList views) {
      var viewMenu = this.Commands.Find(DataGridCommandKeys.CMD_VIEW) as Basis.Windows.Forms.Commands.CommandButton;
      if (viewMenu == null) return;

      for (int i = 0; i < viewMenu.Commands.Count;) {
        if (viewMenu.Commands[i].Key.StartsWith(VIEW_COMMAND.Substring(0, 6)))
            viewMenu.Commands.RemoveAt(i);
        else
            i += 1;
      }

      foreach (var view in views) {
        viewMenu.Commands.Add(BuildCommand(
                string.Format(VIEW_COMMAND, view.Identity),
                view.Name,
                Keys.None
        ));
      }
    }

    private void Dialog_ViewLoadRequested(object sender, ViewObjectEventArgs e) {
      // Builds the same key a menu entry would carry and reuses the menu's load path.
      HandleViewCommand(string.Format(VIEW_COMMAND, e.View.Identity));
    }

    private void Dialog_ViewDeleted(object sender, ViewObjectEventArgs e) {
      ((Basis.Windows.Forms.Commands.CommandButton)this._Commands[DataGridCommandKeys.CMD_VIEW])
              .Commands.Remove(this._Commands.Find(string.Format(VIEW_COMMAND, e.View.Identity)));
    }

    /// <summary>
    /// Only the four file formats have an IExport. Any other key yields null.
    /// </summary>
    private IExport GetExport(string type) {
      switch (type) {
        case DataGridCommandKeys.CMD_EXPORTCSV:
          return new GridExportCsv(_Grid.UltraGrid);
        case DataGridCommandKeys.CMD_EXPORTXML:
            return new GridExportXml(_Grid.UltraGrid);
        case DataGridCommandKeys.CMD_EXPORTPDF:
          return new GridExportPdf(_Grid.UltraGrid);
        case DataGridCommandKeys.CMD_EXPORTXLS:
          return new GridExportXls(_Grid.UltraGrid);
        default:
          return null;
      }
    }

    private void ValidateCommands() {
      // Export and search are enabled only when the grid has rows. The view menu is enabled only
      // when a ViewHandler exists.
      var hasRows = _Grid.Rows != null && _Grid.Rows.Count > 0;
      var hierarchical = _Grid.UltraGrid.DisplayLayout != null &&
                         _Grid.UltraGrid.DisplayLayout.Bands.Count > 1;

      _Commands[DataGridCommandKeys.CMD_EXPORT].Enabled   = hasRows;
      _Commands[DataGridCommandKeys.CMD_SEARCH].Enabled   = hasRows;
      _Commands.Find(DataGridCommandKeys.CMD_VIEW).Enabled = _Grid.LayoutHolder.ViewHandler != null;
      
      if (!(_Commands[DataGridCommandKeys.CMD_EXPORT] is Basis.Windows.Forms.Commands.CommandButton exportMenu)) return;

      // CSV and XML are disabled when the layout has more than one band.
      exportMenu.Commands[DataGridCommandKeys.CMD_EXPORTCSV].Enabled = !hierarchical;
      exportMenu.Commands[DataGridCommandKeys.CMD_EXPORTXML].Enabled = !hierarchical;
    }
    
    /// <summary>
    /// Example: 3 filtered-in rows out of 10 data rows gives "3 von 10 Datensätze(n)". When
    /// VisibleRowCount is exactly 1, the singular template is used instead.
    /// </summary>
    private void UpdateGridText() {
      var template = _Grid.Rows.VisibleRowCount == 1 ? TEMPLATESINGULAR : TEMPLATE;

      template = template.Replace("{ROWCURRENT}", _Grid.FilteredInRowCount.ToString());
      template = template.Replace("{ROWCOUNT}", CountDataRows(_Grid.Rows).ToString());

      _Grid.DataText = template;
    }

    /// <summary>
    /// Counts data rows recursively through group-by rows and ignores filtering. Other row kinds
    /// count 0. Example: two group-by rows holding 3 and 4 data rows give 7.
    /// </summary>
    private static int CountDataRows(DataGridRowList rows) {
      return rows.Sum(r => r.IsGroupByRow ? CountDataRows(r.ChildRows) : r.IsDataRow ? 1 : 0);
    }

    /// <summary>
    /// Example: "&lt;View\12&gt;" is trimmed to "View\12" and split into ["View", "12"], giving id
    /// 12. A missing part, a non-number or 0 all return false, and so does an id with no matching
    /// view. A true result tells OnExecuteCommand the key is handled.
    /// </summary>
    private bool HandleViewCommand(string commandKey) {
      if (!(commandKey.StartsWith("<") && commandKey.EndsWith(">")))
          return false;
      var parts = commandKey.TrimStart('<').TrimEnd('>')
                            .Split('\\');  // "<View\{0}>" - TrimStart and TrimEnd had unintended consequences on 'View'
      if (parts.Length < 2) return false;

      int viewId;
      int.TryParse(parts[1], out viewId);
      if (viewId == 0) return false;

      var view = _Grid.LayoutHolder.ViewHandler.Views.FindById(viewId);
      if (view == null) return false;

      _Grid.LayoutHolder.ViewHandler.Views.Current = view;
      // FilterReset is true only while the layout is applied and is cleared straight after.
      _Grid.FilterReset = true;
      _Grid.SetViewLayout(view);
      _Grid.FilterReset = false;

      return true;
    }

    internal Commands.CommandBase BuildCommand(string key, string text, Keys shortCut) {
      var command = new Basis.Windows.Forms.Commands.CommandButton(key, text, shortCut);
      // Every command built here raises the same dispatcher, which tells commands apart by key.
      command.Executed += OnExecuteCommand;
      return command;
    }

    internal Commands.CommandBase BuildCommand(string key, string text, Keys shortCut, System.Drawing.Icon icon) {
      var command = new Basis.Windows.Forms.Commands.CommandButton(key, text, shortCut, icon);
      command.Executed += OnExecuteCommand;
      return command;
    }

    private void OnExecuteCommand(object sender, EventArgs e) {
      var command = sender as Basis.Windows.Forms.Commands.CommandBase;
      if (command == null) return;

      // View keys are tried first. The others are matched by key, and menu buttons such as
      // "Export" and "View" match no case and do nothing.
      if (HandleViewCommand(command.Key)) return;

      switch (command.Key) {
        case DataGridCommandKeys.CMD_CONFIG:
          ShowConfiguration();
          break;
        case DataGridCommandKeys.CMD_SEARCH:
          ShowSearch();
          break;
        case DataGridCommandKeys.CMD_SAVECONFIG:
          ShowManagement();
          break;
        case DataGridCommandKeys.CMD_RESETCONFIG:
          this._Grid.ResetViewConfig();
          break;
        case DataGridCommandKeys.CMD_EXPORTPRINTER:
          this._Grid.UltraGrid.Print();
          break;
        case DataGridCommandKeys.CMD_EXPORTPRINTPREVIEW:
          this._Grid.UltraGrid.PrintPreview();
          break;
        case DataGridCommandKeys.CMD_EXPORTPDF:
        case DataGridCommandKeys.CMD_EXPORTXLS:
        case DataGridCommandKeys.CMD_EXPORTCSV:
        case DataGridCommandKeys.CMD_EXPORTXML:
          this.Export(command.Key);
          break;
      }
    }

    private void OnAfterFilterChanged(object sender, EventArgs e) {
      ValidateCommands();
      UpdateGridText();
    }

    private void OnGridPopulated(object sender, EventArgs e) {
      ValidateCommands();
      UpdateGridText();
    }
  }
}

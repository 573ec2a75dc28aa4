/*
 * A fixed dialog that names a view for saving and manages the stored views. The caller sets
 * ViewHandler, which fills the list and gives the name rule the existing views, and then View to
 * preset the fields. Closing with OK means save, and the caller then reads ViewName, ViewType and
 * PersistViewFilters. Load and delete act at once: delete goes through the handler and raises
 * ViewDeleted, and load raises ViewLoadRequested and closes with Cancel.
 */
namespace Basis.Windows.Forms.Browser
{
    using System;
    using System.Linq;
    using Basis.Windows.Forms.Validation;
    using SWF = System.Windows.Forms;

    /// <summary>
    /// Saves the current view under a name (private or public, with or without its filters), and
    /// lists, loads and deletes the stored views of a view handler.
    /// </summary>
    internal class ConfigurationSaveDialog : Form
    {
        /// <summary>
        /// Checks the typed name against the stored views and the employee; its Description and
        /// Weight drive the message and the Save button.
        /// </summary>
        private readonly ViewNameValidationRule _Rule = new ViewNameValidationRule();
        private readonly SWF.ListBox lstViews = new SWF.ListBox { Dock = SWF.DockStyle.Fill, DisplayMember = "Name" };
        private readonly SWF.TextBox txtName = new SWF.TextBox { Dock = SWF.DockStyle.Top };
        private readonly SWF.Label lblMessage = new SWF.Label { Dock = SWF.DockStyle.Top };
        private readonly SWF.CheckBox chkPublic = new SWF.CheckBox { Dock = SWF.DockStyle.Top, Text = Resources.Strings.DGV_PublicView };
        private readonly SWF.CheckBox chkFilters = new SWF.CheckBox { Dock = SWF.DockStyle.Top, Text = Resources.Strings.DGV_SaveFilters };
        private readonly SWF.ToolStripButton btnSave = new SWF.ToolStripButton(Resources.Strings.SaveAndClose);
        private readonly SWF.ToolStripButton btnLoad = new SWF.ToolStripButton(Resources.Strings.DGV_LoadView);
        private readonly SWF.ToolStripButton btnDelete = new SWF.ToolStripButton(Resources.Strings.DGV_DeleteView);
        private readonly SWF.ToolStripButton btnCancel = new SWF.ToolStripButton(Resources.Strings.Cancel);
        private ViewHandlerBase _ViewHandler;
        private ViewObject _View;

        public ConfigurationSaveDialog()
        {
            Text = Resources.Strings.DGV_SaveConfig;
            FormBorderStyle = SWF.FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = SWF.FormStartPosition.CenterParent;
            var tools = new ToolStrip();
            tools.Items.AddRange(new SWF.ToolStripItem[] { btnSave, btnLoad, btnDelete, btnCancel });
            // Wide enough for every button; the message wraps within that width (see ValidateName).
            ClientSize = new System.Drawing.Size(Math.Max(320, tools.PreferredSize.Width), 300);
            // The docked controls are listed bottom-up because docking runs from the last child:
            // label, name box, message and check boxes stack downward, and the list fills what is
            // left.
            Controls.AddRange(new SWF.Control[] { lstViews, chkFilters, chkPublic, lblMessage, txtName, new SWF.Label { Dock = SWF.DockStyle.Top, Text = Resources.Strings.DGV_ViewName }, tools });
            txtName.TextChanged += (s, e) => ValidateName();
            lstViews.SelectedIndexChanged += OnViewSelected;
            btnSave.Click += (s, e) => { DialogResult = SWF.DialogResult.OK; Close(); };
            btnCancel.Click += (s, e) => { DialogResult = SWF.DialogResult.Cancel; Close(); };
            btnDelete.Click += OnDeleteClick;
            btnLoad.Click += OnLoadClick;
            // Sets the Save button's state before anything is typed; with an empty name it stays
            // disabled.
            ValidateName();
        }

        public event EventHandler<ViewObjectEventArgs> ViewDeleted;

        public event EventHandler<ViewObjectEventArgs> ViewLoadRequested;

        public ViewHandlerBase ViewHandler
        {
            get { return _ViewHandler; }
            set
            {
                _ViewHandler = value;
                // Set this before View, so that the name View puts into the box is checked against
                // these views.
                _Rule.ExistingViews = value.Views;
                _Rule.EmployeeId = value.EmployeeId;
                FillViews();
            }
        }

        /// <summary>
        /// The view to save; its name (unless "&lt;Aktuell&gt;"), type and filter flag preset the dialog.
        /// </summary>
        public ViewObject View
        {
            get { return _View; }
            set
            {
                _View = value;
                // The view named <Aktuell> leaves the name box empty instead of offering that
                // name.
                txtName.Text = value.Name == "<Aktuell>" ? string.Empty : value.Name;
                chkPublic.Checked = value.ViewType == ViewTypes.Public;
                chkFilters.Checked = value.PersistFilters;
            }
        }

        /// <summary>
        /// Trimmed, so a name of only spaces counts as empty and keeps Save disabled.
        /// </summary>
        public string ViewName => txtName.Text.Trim();

        public bool PersistViewFilters => chkFilters.Checked;

        public ViewTypes ViewType => chkPublic.Checked ? ViewTypes.Public : ViewTypes.Employee;

        private ViewObject SelectedView => lstViews.SelectedItem as ViewObject;

        private void FillViews()
        {
            lstViews.Items.Clear();
            // The <Aktuell> view is never listed, so it cannot be loaded or deleted here.
            lstViews.Items.AddRange(_ViewHandler.Views.Where(v => v.Name != "<Aktuell>").ToArray<object>());
            OnViewSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Save needs a name the rule accepts; overwriting one's own view is only a warning.
        /// </summary>
        private void ValidateName()
        {
            bool valid = _Rule.Validate(ViewName);
            lblMessage.Text = _Rule.Description;
            // The height follows the wrapped text at the dialog's width, so a long message pushes
            // the fields below it down.
            lblMessage.Height = lblMessage.GetPreferredSize(new System.Drawing.Size(ClientSize.Width, 0)).Height;
            // Example: a name that fails the rule at Warning weight gives valid false, yet Save
            // stays enabled.
            btnSave.Enabled = ViewName.Length > 0 && (valid || _Rule.Weight == ErrorWeightTypes.Warning);
        }

        private void OnViewSelected(object sender, EventArgs e)
        {
            btnLoad.Enabled = btnDelete.Enabled = SelectedView != null;
            if (SelectedView != null)
            {
                // Picking a view copies its name, type and filter flag into the fields; the name
                // change runs validation again.
                txtName.Text = SelectedView.Name;
                chkPublic.Checked = SelectedView.ViewType == ViewTypes.Public;
                chkFilters.Checked = SelectedView.PersistFilters;
            }
        }

        private void OnDeleteClick(object sender, EventArgs e)
        {
            var view = SelectedView;
            // Nothing changes when the handler's Delete returns false, and the list entry stays.
            if (view == null || !_ViewHandler.Delete(view))
            {
                return;
            }

            _ViewHandler.Views.Remove(view);
            ViewDeleted?.Invoke(this, new ViewObjectEventArgs { View = view });
            FillViews();
            // The deleted name may now be free, so it is checked again; FillViews has already
            // cleared the selection and disabled Load and Delete.
            ValidateName();
        }

        private void OnLoadClick(object sender, EventArgs e)
        {
            if (SelectedView == null)
            {
                return;
            }

            ViewLoadRequested?.Invoke(this, new ViewObjectEventArgs { View = SelectedView });
            // Cancel keeps the caller from taking a load for a save, since only OK signals a save.
            DialogResult = SWF.DialogResult.Cancel;
            Close();
        }
    }
}

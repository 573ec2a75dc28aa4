/*
 * Lets the user edit the display properties of a view's columns: a tree lists bands and their
 * columns, and the panel beside it shows the selected column. OnShown fills the tree from View.
 * Selecting a node stores its composite key in CurrentColumnKey, whose setter loads the column
 * into the controls. Each control's change handler resolves the same key through GetColumnFromKey
 * and writes back to the column only when the value differs. Save and cancel only set DialogResult
 * and close; edits are already applied to the column objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Basis.Windows.Forms.Resources;

namespace Basis.Windows.Forms.Browser
{
    internal partial class ConfigurationDialog : Form
    {
        /// <summary>
        /// Composite key of the selected node, in the form built by CreateColumnKey, or a band key
        /// when a band node is selected.
        /// </summary>
        string _CurrentColumnKey;
        DataTable _Alignments;

        public ConfigurationDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it binds to controls created there; SetTexts
            // then replaces the designer's captions with resource strings.
            Initialize();
            SetTexts();
        }

        private void SetTexts()
        {
            btnSave.Text = Basis.Windows.Forms.Resources.Strings.SaveAndClose;
            btnCancel.Text = Basis.Windows.Forms.Resources.Strings.Cancel;
            tpgColumns.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnProperties;
            lblColumn.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnName;
            lblCaption.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnText;
            lblDescription.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnDescription;
            lblFormat.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnFormat;
            lblSummary.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnSummary;
            lblAlignment.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnAlignment;
            chkVisible.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnVisibility;
            chkFixed.Text = Basis.Windows.Forms.Resources.Strings.DGV_ColumnFixed;
            this.Text = Basis.Windows.Forms.Resources.Strings.DGV_ViewConfiguration;
        }

        private void Initialize()
        {
            // Save is enabled only while the provider reports no warnings or errors; the column
            // name and caption boxes carry a not-null rule.
            validationProvider.Validated += OnValidationProviderValidated;

            _Alignments = new DataTable();
            // Key is Int32 so it matches the (Int32) cast used when setting SelectedValue in the
            // CurrentColumnKey setter.
            _Alignments.Columns.Add("Key", typeof(Int32));
            _Alignments.Columns.Add("Value", typeof(String));

            _Alignments.Rows.Add(HorizontalAlignment.Center, Strings.ALIGN_Center);
            _Alignments.Rows.Add(HorizontalAlignment.Left, Strings.ALIGN_Left);
            _Alignments.Rows.Add(HorizontalAlignment.Right, Strings.ALIGN_Right);

            cboAlignment.DisplayMember = "Value";
            cboAlignment.ValueMember = "Key";
            // Binding here can raise SelectedIndexChanged; no column key is set yet, so
            // GetColumnFromKey returns null and the handler does nothing.
            cboAlignment.DataSource = _Alignments;
        }

        string CurrentColumnKey
        {
            get { return _CurrentColumnKey; }
            set 
            {
                _CurrentColumnKey = value;

                var column = this.GetColumnFromKey(_CurrentColumnKey);

                // A band key such as "Orders" has no backslash, resolves to null and leaves the
                // editor disabled.
                backgroundPanel.Enabled = column != null;

                if (column == null)
                    return;

                this.txtColumn.Text = column.Key;

                this.txtCaption.Text = column.Text;
                this.txtCaption.ReadOnly = false;
                this.picColumnHeader.Visible = false;

                // Header images replace the caption: the box is made read-only before " " is
                // written, so OnCaptionTextChanged skips it and column.Text keeps its real value.
                if (column.HeaderImage != null)
                {
                    this.txtCaption.ReadOnly = true;
                    this.picColumnHeader.Visible = true;
                    this.txtCaption.Text = " ";
                }

                this.picColumnHeader.Image = column.HeaderImage as Image;

                this.txtFormat.Text = column.Format;
                this.chkVisible.Checked = column.Visible;
                this.chkFixed.Checked = column.Fix;
                this.cboAlignment.SelectedValue = (Int32)column.Alignment;
            }
        }

        /// <summary>
        /// Must be set before the dialog is shown; OnShown and GetColumnFromKey read it without a
        /// null check.
        /// </summary>
        public ViewObject View
        { get; set; }
        
        /// <summary>
        /// Band whose node is expanded and selected when the view has more than one band.
        /// </summary>
        public String CurrentBandKey
        { get; set; }

        private void OnTreeViewNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
         
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.CurrentColumnKey = e.Node.Name;
        }

        private void OnCaptionTextChanged(object sender, EventArgs e)
        {
            var column = this.GetColumnFromKey(this.CurrentColumnKey);

            // The equality and ReadOnly checks keep the setter's own writes to the box from being
            // copied back to the column.
            if (column != null &&
                column.Text != this.txtCaption.Text && 
                !txtCaption.ReadOnly)
            {
                column.Text = this.txtCaption.Text;
            }
        }

        private void OnAlignmentSelectedIndexChanged(object sender, EventArgs e)
        {
            var column = this.GetColumnFromKey(this.CurrentColumnKey);

            // SelectedValue holds a boxed Int32 from the Key column; the cast unboxes it as the
            // enum.
            if (column != null && 
                column.Alignment != (HorizontalAlignment)this.cboAlignment.SelectedValue)
            {
                column.Alignment = (HorizontalAlignment)this.cboAlignment.SelectedValue;
            }
        }

        private void OnVisibleCheckedChanged(object sender, EventArgs e)
        {
            var column = this.GetColumnFromKey(this.CurrentColumnKey);

            if (column != null && column.Visible != this.chkVisible.Checked)
            {
                column.Visible = this.chkVisible.Checked;
            }
        }

        private void OnFixedCheckedChanged(object sender, EventArgs e)
        {
            var column = this.GetColumnFromKey(this.CurrentColumnKey);

            if (column != null && column.Fix != this.chkFixed.Checked)
            {
                column.Fix = this.chkFixed.Checked;
            }
        }

        private void OnValidationProviderValidated(object sender, EventArgs e)
        {
            btnSave.Enabled = validationProvider.GetErrorCount(ErrorWeightTypes.Warning | ErrorWeightTypes.Error) == 0;
        } 

        private void OnSaveClick(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.backgroundPanel.BackColor = this.BackColor;

            // A single band lists its columns at the top level and selects the first; otherwise
            // each band gets a parent node holding its columns.
            if (this.View.Bands.Count == 1)
            {
                 AddColumnNodes(this.treeView.Nodes, this.View.Bands[0]);

                 if (this.treeView.Nodes.Count == 0)
                     return;

                 this.treeView.SelectedNode = this.treeView.Nodes[0];
                 this.CurrentColumnKey = this.treeView.SelectedNode.Name;
            }
            else
            {
                foreach (var band in View.Bands)
                {
                    var current = new TreeNode(band.Name) { Name = band.Key };
                    AddColumnNodes(current.Nodes, band);
                    this.treeView.Nodes.Add(current);

                    if (current.Name != this.CurrentBandKey)
                        continue;

                    current.Expand();
                    current.EnsureVisible();
                    this.treeView.SelectedNode = current;
                    // Points at the band, not a column, so the editor panel stays disabled until a
                    // column node is chosen.
                    this.CurrentColumnKey = this.CurrentBandKey;
                }
            }
        }

        private static void AddColumnNodes(TreeNodeCollection nodes, BandObject band)
        {
            if (band.Columns == null)
                return;

            // Sorts the band's own column list in place, so tree order follows display order.
            band.Columns.Sort(SortColumns.DisplayIndex);

            foreach (ColumnDefinitionObject column in band.Columns)
            {
                if (column.Hidden)
                    continue;

                // Columns with no text are labelled by their key; the node's Name carries the
                // composite key used for lookups.
                var node = new TreeNode(column.Text.IsNullOrEmpty() ? column.Key.ToString() : column.Text) { Name = CreateColumnKey(band, column) };
                nodes.Add(node);
            }
        }

        private static String CreateColumnKey(BandObject band, ColumnDefinitionObject column)
        {
            // Example: band "Orders" and column "Amount" give "<Orders\Amount".
            return String.Format("<{0}\\{1}", band.Key, column.Key);            
        }

        private ColumnDefinitionObject GetColumnFromKey(String key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            // "<Orders\Amount" becomes "Orders\Amount" and then ["Orders", "Amount"]; any key that
            // splits into more or fewer than two parts returns null.
            var pair = key.Trim(new Char[] { '<', '>' }).Split(new String[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

            if (pair.Length != 2)
                return null;

            return this.View.Bands[pair[0]].Columns[pair[1]];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

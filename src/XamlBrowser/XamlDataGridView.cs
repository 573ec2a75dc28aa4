using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Basis.Windows.Forms.Renderer;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.XamlBrowser
{
    /// <summary>
    /// Lays the Grid of the agent's XAML out in the grid: one row per RowDefinition, one column per
    /// ColumnDefinition (pixel widths, star widths share the rest), cell texts and styles from the
    /// elements; input cells are editable and report edits to the agent.
    /// </summary>
    [ToolboxItem(true)]
    public class XamlDataGridView : UltraGrid, IDecorated
    {
        private Decorator _Decorator;
        private XamlDataAgent _DataAgent;
        private XamlLayoutHolder _Layout;
        private bool _Filling;

        public XamlDataGridView()
        {
            _Decorator = StyleManager.Decorate(this);
            AfterCellUpdate += OnAfterCellUpdate;
        }

        /// <summary>
        /// The agent whose StyleDefinition is laid out; the grid is rebuilt when it changes.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public XamlDataAgent DataAgent
        {
            get { return _DataAgent; }
            set
            {
                if (_DataAgent != null)
                {
                    _DataAgent.PropertyChanged -= OnAgentPropertyChanged;
                    _DataAgent.AfterCellsUpdated -= OnAgentCellsUpdated;
                }
                _DataAgent = value;
                if (_DataAgent != null)
                {
                    _DataAgent.PropertyChanged += OnAgentPropertyChanged;
                    _DataAgent.AfterCellsUpdated += OnAgentCellsUpdated;
                }
                Build();
            }
        }

        private void Build()
        {
            _Layout = _DataAgent == null || _DataAgent.XamlDocument == null ? null : new XamlLayoutHolder(_DataAgent);
            CreationFilter = _Layout == null ? null : new CellSpanFilter(_Layout);
            if (_Layout == null)
            {
                DataSource = null;
                return;
            }

            DataTable table = new DataTable("Xaml");
            foreach (XamlLayoutColumn column in _Layout.Columns)
            {
                table.Columns.Add(column.Index.ToString(), typeof(string));
            }
            foreach (XamlLayoutRow row in _Layout.Rows)
            {
                table.Rows.Add(_Layout.Columns.Select(c => (object)GetText(row.Cells[c.Index])).ToArray());
            }
            DataSource = table;
            DisplayLayout.Bands[0].ColHeadersVisible = false;

            foreach (UltraGridRow row in Rows)
            {
                // A row with a pixel height gets it; an Auto row keeps the grid's default.
                if (!_Layout.Rows[row.Index].Height.Auto)
                {
                    row.Height = _Layout.Rows[row.Index].Height.Value;
                }
                foreach (UltraGridCell cell in row.Cells)
                {
                    XamlUIElement element = _Layout.Rows[row.Index].Cells[cell.Column.Index];
                    XamlStyle style;

                    cell.Activation = element != null && element.IsInputElement ? Activation.AllowEdit : Activation.Disabled;
                    if (element == null)
                    {
                        continue;
                    }
                    if (element.StyleKey != null && _Layout.Styles.TryGetValue(element.StyleKey, out style))
                    {
                        style.UpdateCell(cell);
                    }
                    element.UpdateControlStyle(cell);
                }
            }
            SetColumnWidths();
        }

        /// <summary>
        /// The agent's value for the element, else the text written in the XAML.
        /// </summary>
        private string GetText(XamlUIElement element)
        {
            if (element == null || element is XamlSpanSpaceHolder)
            {
                return null;
            }
            return _DataAgent.ResolveElementValue(element) ?? (element as XamlTextBlock)?.DisplayText ?? (element as XamlTextBox)?.Text ?? (element as XamlNumericBox)?.Text;
        }

        /// <summary>
        /// Pixel columns keep their width; star columns share the rest of the visible width by weight,
        /// so that the columns end at the edge of the rows' area.
        /// </summary>
        private void SetColumnWidths()
        {
            if (_Layout == null || DisplayLayout.Bands[0].Columns.Count != _Layout.Columns.Count)
            {
                return;
            }
            // The cells start after the row selectors: the first row's first cell tells by how much.
            UIElement area = DisplayLayout.UIElement.ChildElements.OfType<RowColRegionIntersectionUIElement>().First();
            UIElement row = area.ChildElements.FirstOrDefault(e => e.GetContext() is UltraGridRow && e.ChildElements.Count > 0);
            int width = area.Rect.Width - (row == null ? 0 : row.ChildElements[0].Rect.X - row.Rect.X);
            int rest = Math.Max(0, width - _Layout.Columns.Where(c => c.UnitType == GridUnitType.Pixel).Sum(c => c.Width));
            int stars = _Layout.Columns.Where(c => c.UnitType == GridUnitType.Star).Sum(c => c.Width);
            int weight = 0, shared = 0;
            foreach (XamlLayoutColumn column in _Layout.Columns)
            {
                if (column.UnitType == GridUnitType.Pixel)
                {
                    DisplayLayout.Bands[0].Columns[column.Index].Width = column.Width;
                    continue;
                }
                // Each star column ends where its share of the weights ends, so the rounding leaves no gap.
                weight += column.Width;
                DisplayLayout.Bands[0].Columns[column.Index].Width = rest * weight / stars - shared;
                shared = rest * weight / stars;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetColumnWidths();
        }

        private void OnAgentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StyleDefinition")
            {
                Build();
            }
        }

        /// <summary>
        /// Re-reads the named cells: by name and/or tag, else by row and column.
        /// </summary>
        private void OnAgentCellsUpdated(object sender, XamlCellUpdatedEventArgs e)
        {
            if (_Layout == null)
            {
                return;
            }
            _Filling = true;
            try
            {
                foreach (XamlCellDefinition definition in e.Cells)
                {
                    for (int r = 0; r < _Layout.Rows.Count; r++)
                    {
                        for (int c = 0; c < _Layout.Columns.Count; c++)
                        {
                            XamlUIElement element = _Layout.Rows[r].Cells[c];
                            if (element != null && (definition.IsNameSet || definition.IsTagSet
                                    ? (!definition.IsNameSet || element.Name == definition.Name) && (!definition.IsTagSet || element.Tag == definition.Tag)
                                    : r == definition.RowIndex && c == definition.ColumnIndex))
                            {
                                Rows[r].Cells[c].Value = GetText(element);
                            }
                        }
                    }
                }
            }
            finally
            {
                _Filling = false;
            }
        }

        private void OnAfterCellUpdate(object sender, CellEventArgs e)
        {
            XamlUIElement element = _Layout?.Rows[e.Cell.Row.Index].Cells[e.Cell.Column.Index];
            if (!_Filling && element != null && element.IsInputElement)
            {
                _DataAgent.OnElementValueInput(element, e.Cell.Value);
            }
        }

        #region IDecorated Members

        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set { _Decorator = value; }
        }

        #endregion
    }
}

/*
 * Searches the grid's rows for a needle, taken from the grid's search box, from type-ahead
 * keystrokes on the grid, or from a search dialog. Find(string) parses the text into Column and
 * Needle. Run picks the start and end rows from the active row and Direction, and the private Find
 * scans rows, offering one wrap-around. Direction, MatchCase and WholeWord are shared by all three
 * entry points, so settings chosen in the dialog carry over to later search-box searches.
 */
namespace Basis.Windows.Forms.Browser
{
	using System;
	using System.Windows.Forms;
	using Basis.Windows.Forms.Resources;

	internal class SearchUtility
	{
		private readonly DataGridView _DataGrid;
		private SearchDialog _Dialog;
		/// <summary>
		/// Produces "column:needle" text, which Find(string) splits back apart on the colon.
		/// </summary>
		private const string FASTSEARCHFORMAT = "{0}:{1}";
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchUtility"/> class.
		/// </summary>
		/// <param name="dataGrid">The data grid.</param>
		public SearchUtility(DataGridView dataGrid)
		{
			_DataGrid = dataGrid;
			_DataGrid.SearchBox.KeyDown += SearchBox_KeyDown;
			_DataGrid.SearchBox.ButtonClicked += OnSearchBoxButtonClicked;
			_DataGrid.KeyDown += DataGrid_KeyDown;
			Direction = SearchDirectionTypes.Forward;
			MatchCase = false;
			WholeWord = false;
		}

		/// <summary>
		/// Gets or sets the direction.
		/// </summary>
		/// <value>The direction.</value>
		public SearchDirectionTypes Direction { get; set; }

		/// <summary>
		/// Gets or sets the active column.
		/// </summary>
		/// <value>The active column.</value>
		public ColumnDefinitionObject Column { get; set; }

		/// <summary>
		/// Gets or sets the needle.
		/// </summary>
		/// <value>The needle.</value>
		public string Needle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [whole word].
		/// </summary>
		/// <value><c>true</c> if [whole word]; otherwise, <c>false</c>.</value>
		public bool WholeWord { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [match case].
		/// </summary>
		/// <value><c>true</c> if [match case]; otherwise, <c>false</c>.</value>
		public bool MatchCase { get; set; }

		/// <summary>
		/// Shows the dialog.
		/// </summary>
		public void Show()
		{
			// The dialog is built once and reused while open, and the settings are copied into it
			// only then. Dialog_FormClosed clears the field, so the next Show starts from the
			// current settings.
			if (_Dialog == null)
			{
				_Dialog = new SearchDialog();
                _Dialog.SearchStarted += Dialog_OnSearchStarted;
                _Dialog.FormClosed += Dialog_FormClosed;
				_Dialog.Columns = Columns;
				if (Column != null)
				    _Dialog.Column = Column;
				_Dialog.Needle = Needle;
				_Dialog.SearchDirection = Direction;
				_Dialog.MatchCase = MatchCase;
				_Dialog.WholeWord = WholeWord;

			}
			if (_DataGrid.FindForm() == null)
			{
				_Dialog.StartPosition = FormStartPosition.CenterScreen;
			}
			_Dialog.Show(_DataGrid.FindForm());
		}

		/// <summary>
		/// Finds the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		public void Find(string value)
		{
			// For example, "Name: Smith" gives two parts. "Smith" and ":Smith" both give one part.
			// "a:b:c" gives three parts, so it takes the else branch with needle "a".
			var parts = value.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

			if (parts.Length == 2)
			{
                    ColumnDefinitionObject column = null;
                    // A column key match wins, then a case-insensitive match on the display text.
                    // If neither matches, Column stays null and every cell in a row is searched.
                    if (Columns.ContainsKey(parts[0].Trim()))
                    {
                        column = Columns[parts[0].Trim()];
                    }
                    if (column == null)
                    {
                        foreach (var candidate in Columns)
                        {
                            if (candidate.Text.ToLower() == parts[0].Trim().ToLower())
                            {
                                column = candidate;
                                break;
                            }
                        }
                    }
				Column = column;
				Needle = parts[1].Trim();
			}
			else
			{
				// Empty text or a lone ":" gives no parts, so the needle is null and nothing is
				// searched.
				Needle = parts.Length > 0 ? 
                    !string.IsNullOrEmpty(parts[0]) ? parts[0].Trim() : null : 
                    null;
                decimal number = 0;
				// A needle that parses as a number, such as "42", targets NumericSearchColumn, and
				// anything else targets AlphanumericSearchColumn. If that setting is empty, the
				// search uses the active cell's column, or all columns when no cell is active.
				var searchColumn = decimal.TryParse(Needle, out  number) 
                    ? _DataGrid.NumericSearchColumn 
                    : _DataGrid.AlphanumericSearchColumn;
				Column = string.IsNullOrEmpty(searchColumn)
					? _DataGrid.ActiveCell != null ? Columns[_DataGrid.ActiveCell.Column.Key] : null
					: Columns[searchColumn];
			}


			if (!string.IsNullOrEmpty(Needle))
			{
				Run();
			}
		}

        private ColumnDefinitionObject WrapDefaultColumn(string defaultColumn)
        {
            foreach (var column in Columns)
            {
                if (column.Key == defaultColumn)
                {
                    return column;
                }
            }
            return null;
        }

		private void Run()
		{
			if (_DataGrid.Rows.Count== 0)
			{
				MessageBox.Show(Strings.DGV_FindNotFoundMsg, Strings.DGV_SearchInView, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Forward from active row 3 scans 4 up to Rows.Count. Backward from row 3 scans 2 down
			// to 0. With no active row, forward starts at 0 and backward starts at Rows.Count - 1.
			var startIndex = (_DataGrid.ActiveRow == null 
				? (Direction == SearchDirectionTypes.Forward ? -1 : _DataGrid.Rows.Count) 
				: _DataGrid.ActiveRow.Index) + (Direction == SearchDirectionTypes.Forward ? 1 : -1);
			var endIndex = (Direction == SearchDirectionTypes.Forward ? _DataGrid.Rows.Count : 0);
			var index = Find(startIndex, endIndex);
			if (index >= 0)
			{
				var row = _DataGrid.Rows[index];
				// The old row is deselected first, so only the found row ends up selected.
				if (_DataGrid.ActiveRow != null)
				{
					_DataGrid.ActiveRow.Selected = false;
				}
				_DataGrid.ActiveRow = row;
				
				_DataGrid.ActiveRow.Selected = true;
			}
			else
			{
				MessageBox.Show(Strings.DGV_FindNotFoundMsg, Strings.DGV_SearchInView, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private ColumnDefinitionList Columns
		{
			get { return _DataGrid.SearchBandColumns; }
		}

		/// <summary>
		/// The wrapped flag limits the wrap-around prompt to one per search.
		/// </summary>
		private int Find(int startIndex, int endIndex, bool wrapped = false)
		{
			// The finally block restores the cursor even when a match returns from inside a loop.
			_DataGrid.Cursor = Cursors.WaitCursor;
			try
			{
				if (Direction == SearchDirectionTypes.Forward)
				{
					// The forward end index is exclusive, while the backward loop includes its
					// end, so row 0 is checked.
					for (int i = startIndex; i < endIndex; i++)
					{
						if (ValidateRow(i))
						{
							return i;
						}
					}
				}
				else
				{
					for (int i = startIndex; i >= endIndex; i--)
					{
						if (ValidateRow(i))
						{
							return i;
						}
					}
				}
				if (!wrapped && (endIndex == _DataGrid.Rows.Count ||
					endIndex == 0))
				{
					var result = MessageBox.Show(
									(Direction == SearchDirectionTypes.Forward ? Strings.DGV_FindEndMsg : Strings.DGV_FindStartMsg), 
									Strings.DGV_SearchInView,
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question);
					// With 10 rows, a forward search from row 4 retries rows 0 to 3. A backward
					// search from row 2 retries rows 9 down to 3.
					if (result == DialogResult.Yes)
					{
						// Wrapping restarts from the first row going forward, or from the last row
						// going backward, and stops just before the original start.
						return Find((Direction == SearchDirectionTypes.Forward ? 0 : _DataGrid.Rows.Count - 1), (Direction == SearchDirectionTypes.Forward ? startIndex : startIndex + 1), true);
					}
				}
			}
			finally
			{
				_DataGrid.Cursor = Cursors.Default;
			}
			// Reached when no row matches or the user declines to wrap.
			return -1;
		}

		private bool ValidateRow(int index)
		{
			var row = _DataGrid.Rows[index];
			// Rows that are not data rows or are filtered out never match.
			if (row.IsDataRow && !row.IsFilteredOut)
			{
				if (Column == null)
				{
					foreach (DataGridCell cell in row.Cells)
					{
						if (ValidateCell(cell))
						{
							return true;
						}
					}
				}
				else
				{
					return ValidateCell(row.Cells[Column.Key]);
				}
			}
			return false;
		}

		private bool ValidateCell(DataGridCell cell)
		{
			// Unless MatchCase is set, both sides are lowercased. WholeWord compares the whole
			// cell value, so "Smithson" matches "smith" only when WholeWord is off. Empty cells
			// and cells in hidden columns never match.
			var value = cell.Value == null ? null : (MatchCase ? cell.Value.ToString() : cell.Value.ToString().ToLower());
			var needle = (MatchCase ? Needle : Needle.ToLower());
			if (!string.IsNullOrEmpty(value) && cell.Column.Visible)
			{
				if (WholeWord)
				{
					return value == needle;
				}
				return value.Contains(needle);
			}
			return false;
		}

		/// <summary>
		/// Return runs the search and then gives focus back to the grid.
		/// </summary>
		private void SearchBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Find(_DataGrid.SearchBox.Text);
                _DataGrid.Focus();
			}
		}

		private void OnSearchBoxButtonClicked(object sender, EventArgs e)
		{
			Find(_DataGrid.SearchBox.Text);
		}
		private void DataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Up or Down repeats the search-box search in that direction, and the key is marked
			// handled.
			if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
			{
				if (!string.IsNullOrEmpty(_DataGrid.SearchBox.Text))
				{
					Direction = (e.KeyCode == Keys.Down ?
						SearchDirectionTypes.Forward : 
						SearchDirectionTypes.Backward);
					Find(_DataGrid.SearchBox.Text);
					e.Handled = true;
				}
			}
            else if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) ||
                    (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9))
			{
				// Type-ahead works only on read-only columns and without modifier keys. Keys.A to
				// Z and D0 to D9 share their codes with 'A' to 'Z' and '0' to '9', so typing 4
				// then 2 gives "42". Within this class the box is only filled here, and the search
				// runs on Return, the button, or Up/Down.
				if (e.Alt == false && e.Control == false && e.Shift == false &&
					_DataGrid.ActiveCell != null && 
					_DataGrid.ActiveCell.Column.GridColumn.IsReadOnly)
				{
					// Once the search box has been cleared, typing starts a new needle.
					if (string.IsNullOrEmpty(_DataGrid.SearchBox.Text))
					{
						Needle = null;
					}
					Needle += char.ConvertFromUtf32((int) e.KeyCode);
					decimal number;
					if (decimal.TryParse(Needle, out number) && !string.IsNullOrEmpty(_DataGrid.NumericSearchColumn))
					{
						_DataGrid.SearchBox.Text = string.Format(FASTSEARCHFORMAT, _DataGrid.NumericSearchColumn, Needle);
					} 
					else if (!string.IsNullOrEmpty(_DataGrid.AlphanumericSearchColumn))
					{
						_DataGrid.SearchBox.Text = string.Format(FASTSEARCHFORMAT, _DataGrid.AlphanumericSearchColumn, Needle);
					}
					else
					{
						_DataGrid.SearchBox.Text = string.Format(FASTSEARCHFORMAT, _DataGrid.ActiveCell.Column.Text, Needle);
					}
				} 
				else if (e.KeyCode == Keys.F && e.Control)
				{
					Show();
				}
			}
			else if (e.KeyCode == Keys.Back)
			{
				// Backspace trims the last character from the box text and, if there is one, from
				// the needle.
				if (!string.IsNullOrEmpty(_DataGrid.SearchBox.Text))
				{
					_DataGrid.SearchBox.Text = _DataGrid.SearchBox.Text.Substring(0,
						_DataGrid.SearchBox.Text.Length - 1);
					if (!string.IsNullOrEmpty(Needle))
					{
						Needle = Needle.Substring(0, Needle.Length - 1);
					}
				}
			}
		}

		private void Dialog_OnSearchStarted(object sender, EventArgs e)
		{
			// Copying the dialog's choices into the shared properties makes Run use them, and they
			// stay in effect afterwards.
			WholeWord = _Dialog.WholeWord;
			MatchCase = _Dialog.MatchCase;
			Direction = _Dialog.SearchDirection;
			Column = _Dialog.Column;
			Needle = _Dialog.Needle;
			Run();
		}

		private void Dialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Unsubscribing and clearing the field makes the next Show build a fresh dialog.
			_Dialog.SearchStarted -= Dialog_OnSearchStarted;
			_Dialog.FormClosed -= Dialog_FormClosed;
			_Dialog = null;
		}

	}
}

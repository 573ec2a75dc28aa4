/*
 * Collects the search text, target column, whole-word and match-case options, and raises
 * SearchStarted when the user presses Enter or a find button; listeners then read the query from
 * the dialog's properties. Columns must be assigned before Column is used, because the column
 * combo box is filled from it and Column's getter searches it by caption. The validation
 * provider's error count decides both whether Enter starts a search and whether the find buttons
 * are enabled.
 */
using System;
using System.Windows.Forms;
using Basis.Windows.Forms.Validation;

namespace Basis.Windows.Forms.Browser
{
	internal partial class SearchDialog : Form
	{
		#region private fields

		private SearchDirectionTypes _SearchDirection;
		private ColumnDefinitionList _Columns;

		#endregion // private fields

		#region public methods

		public SearchDialog() : base()
		{
			InitializeComponent();

			Initialize();
			SetTexts();
		}

		public ColumnDefinitionList Columns
		{
			get
			{
				return _Columns;
			}
			set
			{
				// The combo box is rebuilt only when a different list instance is assigned.
				if ( _Columns != value )
				{
					_Columns = value;

					cboSearchColumn.Items.Clear();
					// The first entry stands for all columns; Column's getter maps it back to
					// null.
					cboSearchColumn.Items.Add( Resources.Strings.DGV_FindAll );
					foreach ( ColumnDefinitionObject column in _Columns )
					{
						// Hidden and untitled columns are skipped, so combo indexes do not line up
						// with _Columns, which is why Column matches by caption.
						if ( !column.Hidden && !string.IsNullOrEmpty( column.Text ) )
						{
							cboSearchColumn.Items.Add( column.Text );
						}
					}
					// Index 0 reselects the all-columns entry after every rebuild.
					cboSearchColumn.SelectedIndex = 0;
				}
			}
		}

		public SearchDirectionTypes SearchDirection
		{
			get
			{
				return _SearchDirection;
			}
			set
			{
				_SearchDirection = value;
			}
		}

		public ColumnDefinitionObject Column
		{
			get
			{
				string caption = cboSearchColumn.SelectedItem == null ? null : cboSearchColumn.SelectedItem.ToString();

				if ( string.IsNullOrEmpty( caption ) || caption == Resources.Strings.DGV_FindAll )
				{
					return null;
				}
				// The first column whose Text equals the caption wins, so of two columns with the
				// same caption only the first can be returned.
				foreach ( ColumnDefinitionObject column in _Columns )
				{
					if ( column.Text == caption )
					{
						return column;
					}
				}
				return null;
			}
			set
			{
				// If no item has the caption of value, the previous selection is kept.
				foreach ( object item in cboSearchColumn.Items )
				{
					if ( item.ToString() == value.Text )
					{
						cboSearchColumn.SelectedItem = item;
						return;
					}
				}
			}
		}


		public string Needle
		{
			get
			{
				return txtNeedle.Text;
			}
			set
			{
				txtNeedle.Text = value;
			}
		}

		public bool WholeWord
		{
			get
			{
				return chkWholeWord.Checked;
			}
			set
			{
				chkWholeWord.Checked = value;
			}
		}

		public bool MatchCase
		{
			get
			{
				return chkMatchCase.Checked;
			}
			set
			{
				chkMatchCase.Checked = value;
			}
		}

		#endregion // public methods

		#region private methods

		private void Initialize()
		{
			// Forward stays in effect until a find button sets the direction; Enter reuses the
			// last direction.
			_SearchDirection = SearchDirectionTypes.Forward;
			ctlTools.ItemClicked += new ToolStripItemClickedEventHandler(ctlTools_ItemClicked);
			validationProvider.Validated += new EventHandler( validationProvider_Validated );
		}

		private void SetTexts()
		{
			Text = Resources.Strings.DGV_SearchInView;
			btnFindNext.Text = Resources.Strings.DGV_FindNext;
			btnFindPrevious.Text = Resources.Strings.DGV_FindPrevious;
			btnCancel.Text = Resources.Strings.Cancel;

			lblNeedle.Text = Resources.Strings.DGV_FindNeedle;
			lblSearchColumn.Text = Resources.Strings.DGV_FindIn;

			chkMatchCase.Text = Resources.Strings.DGV_FindMatchCase;
			chkWholeWord.Text = Resources.Strings.DGV_FindWholeWord;
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			base.OnKeyDown( e );
			switch ( e.KeyCode )
			{
			case Keys.Enter:
				// Enter is ignored while any Error-weight rule fails, the same condition that
				// disables the find buttons.
				if ( validationProvider.GetErrorCount( ErrorWeightTypes.Error ) > 0 )
				{
					break;
				}
				OnSearchStarted();
				e.Handled = true;
				break;
			case Keys.Escape:
				Close();
				break;
			}
		}

		protected override void OnShown( EventArgs e )
		{
			base.OnShown( e );
			// Validating once on show sets the initial enabled state of the find buttons for the
			// preset text.
			validationProvider.Validate();
		}

		private void ctlTools_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
		{
			if ( e.ClickedItem == btnFindNext )
			{
				_SearchDirection = SearchDirectionTypes.Forward;
				OnSearchStarted();
			}
			else if ( e.ClickedItem == btnFindPrevious )
			{
				_SearchDirection = SearchDirectionTypes.Backward;
				OnSearchStarted();
			}
			else if ( e.ClickedItem == btnCancel )
			{
				Close();
			}
		}

		private void validationProvider_Validated( object sender, EventArgs e )
		{
			int errorCount = validationProvider.GetErrorCount( ErrorWeightTypes.Error );

			btnFindNext.Enabled = btnFindPrevious.Enabled = errorCount == 0;
		}

		#endregion // private methods

		public event EventHandler SearchStarted;

		protected virtual void OnSearchStarted()
		{
			if ( SearchStarted != null )
			{
				// SearchDirection has already been set by the caller, so handlers can read it
				// along with the other options.
				SearchStarted.Invoke( this, EventArgs.Empty );
			}
		}

	}
}

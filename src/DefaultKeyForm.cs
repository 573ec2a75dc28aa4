using System.Windows.Forms;

namespace Basis.Windows.Forms
{
	/// <summary>
	/// Dialog base: Enter sets DialogResult OK and calls OnAcceptButtonClicked, Escape sets Cancel and
	/// calls OnCancelButtonClicked; an override may reset DialogResult to None to keep the dialog open.
	/// </summary>
	public class DefaultKeyForm : Form
	{
		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Enter:
					DialogResult = DialogResult.OK;
					OnAcceptButtonClicked();
					return true;
				case Keys.Escape:
					DialogResult = DialogResult.Cancel;
					OnCancelButtonClicked();
					return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected virtual void OnAcceptButtonClicked()
		{
		}

		protected virtual void OnCancelButtonClicked()
		{
		}
	}
}

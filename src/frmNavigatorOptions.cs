/*
 * Shows the navigator groups in a checked list, in collection order, with each group checked when
 * it is not hidden. Groups must be set before the dialog is shown, because setting it is what
 * fills the list. The arrow buttons only reorder the list items. The OK button runs Apply, which
 * writes Hidden and VisibleIndex only where the list differs from the groups.
 */
namespace Basis.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.Navigator;

    /// <summary>
    /// The navigation pane options: a checked group shows, the arrows move the selected group.
    /// OK writes Hidden and VisibleIndex back to the groups; Cancel changes nothing.
    /// </summary>
    internal class frmNavigatorOptions : Form
    {
        private readonly CheckedListBox _List = new CheckedListBox();
        private NavigatorGroupCollection _Groups;

        public frmNavigatorOptions()
        {
            Text = Resources.Strings.ONAV_NavOptions.TrimEnd('.');
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 220);
            _List.SetBounds(8, 8, 200, 204);
            _List.CheckOnClick = true;
            _List.DisplayMember = "Text";
            Controls.Add(_List);
            AddButton(null, Resources.Images.ArrowUp.ToBitmap(), 8, delegate { MoveSelected(-1); });
            AddButton(null, Resources.Images.ArrowDown.ToBitmap(), 38, delegate { MoveSelected(1); });
            // Enter and Escape trigger these two buttons, and setting DialogResult closes the
            // modal dialog.
            AcceptButton = AddButton("OK", null, 158, delegate { Apply(); DialogResult = DialogResult.OK; });
            CancelButton = AddButton(Resources.Strings.Cancel, null, 188, delegate { DialogResult = DialogResult.Cancel; });
        }

        /// <summary>
        /// The groups to edit, listed in their order.
        /// </summary>
        public NavigatorGroupCollection Groups
        {
            get { return _Groups; }
            set
            {
                _Groups = value;
                _List.Items.Clear();
                // The value must not be null, since this loop reads it directly.
                foreach (NavigatorGroup group in value)
                    _List.Items.Add(group, !group.Hidden);
            }
        }

        private Button AddButton(string text, Image image, int top, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Image = image;
            button.SetBounds(216, top, 76, 24);
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void MoveSelected(int offset)
        {
            int index = _List.SelectedIndex, target = index + offset;
            // A move that would leave the list, such as the first item moved up to -1, does
            // nothing.
            if (index < 0 || target < 0 || target >= _List.Items.Count)
                return;
            object item = _List.Items[index];
            // The check state is read before RemoveAt, because Insert adds the item unchecked and
            // it has to be restored at the target.
            bool isChecked = _List.GetItemChecked(index);
            _List.Items.RemoveAt(index);
            _List.Items.Insert(target, item);
            _List.SetItemChecked(target, isChecked);
            _List.SelectedIndex = target;
        }

        private void Apply()
        {
            for (int i = 0; i < _List.Items.Count; i++)
            {
                NavigatorGroup group = (NavigatorGroup)_List.Items[i];
                // Checked means shown, so Hidden flips only when it equals the check state; for
                // example, a hidden group that was checked becomes shown.
                if (group.Hidden == _List.GetItemChecked(i))
                    group.Hidden = !group.Hidden;
                // Only groups whose list position differs from their collection index get a new
                // VisibleIndex, so an unchanged order writes nothing.
                if (_Groups.IndexOf(group) != i)
                    group.VisibleIndex = i;
            }
        }
    }
}

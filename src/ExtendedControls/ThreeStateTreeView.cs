/*
 * Tree view with three check states stored in each node's StateImageIndex. A mouse click on the
 * state image, or Space on the selected node, toggles between checked and unchecked via
 * SetCheckState. SetCheckState raises the cancellable BeforeCheck, stores the new state and then
 * cascades. With AutoCheckChilds on, the whole subtree follows; with AutoCheckParents on, each
 * ancestor is recomputed from its children. AfterCheck is raised last. Cascaded nodes change
 * without events of their own.
 */
using System.Windows.Forms;

namespace Basis.Windows.Forms.ExtendedControls
{
	/// <summary>
	/// Tree view whose nodes carry a check state as state image index (0 unchecked, 1 checked,
	/// 2 indeterminate). A click on the state image or Space toggles a node; children and parents
	/// follow when AutoCheckChilds/AutoCheckParents are on.
	/// </summary>
	public class ThreeStateTreeView : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// Hide the base events, since these carry the three-state event data.
		/// </summary>
		public new event BeforeTriStateCheckEventHandler BeforeCheck;
		public new event AfterTriStateCheckEventHandler AfterCheck;

		public bool AutoCheckChilds { get; set; }

		public bool AutoCheckParents { get; set; }

		public static CheckState ConvertStateImageIndexToCheckState(int stateImageIndex)
		{
			// Index 1 or 2 maps to the CheckState of equal value; any other index, such as -1 or
			// 5, reads as Unchecked.
			return stateImageIndex == 1 || stateImageIndex == 2 ? (CheckState)stateImageIndex : CheckState.Unchecked;
		}

		/// <summary>Sets the state of the node unless BeforeCheck cancels, then updates children and parents.</summary>
		internal void SetCheckState(TreeNode node, CheckState state, TreeViewAction action)
		{
			// The args carry the current index and the requested one, so a BeforeCheck handler
			// sees both.
			TreeViewCancelTriStateEventArgs args = new TreeViewCancelTriStateEventArgs(node, false, action, node.StateImageIndex, (int)state);
			if (BeforeCheck != null)
				BeforeCheck(this, args);
			if (args.Cancel)
				return;

			node.StateImageIndex = (int)state;
			// Indeterminate leaves the children alone; checked or unchecked is pushed down.
			if (AutoCheckChilds && state != CheckState.Indeterminate)
				UpdateNodes(node, state == CheckState.Checked ? NodesCheckState.CheckAllChilds : NodesCheckState.UncheckAllChilds);
			if (AutoCheckParents)
				UpdateNodes(node, NodesCheckState.UpdateParentStates);

			if (AfterCheck != null)
				AfterCheck(this, new TreeViewTriStateEventArgs(node, action, node.StateImageIndex));
		}

		private static void UpdateNodes(TreeNode node, NodesCheckState operation)
		{
			switch (operation)
			{
				case NodesCheckState.CheckAllChilds:
				case NodesCheckState.UncheckAllChilds:
					foreach (TreeNode child in node.Nodes)
					{
						// Recursion reaches every descendant, not only direct children.
						child.StateImageIndex = operation == NodesCheckState.CheckAllChilds ? 1 : 0;
						UpdateNodes(child, operation);
					}
					break;
				case NodesCheckState.UpdateStateFromChilds:
					// -1 means no child seen yet. Children 1,1 give 1; 1,0 give 2; a node without
					// children keeps its state.
					int state = -1;
					foreach (TreeNode child in node.Nodes)
					{
						int childState = (int)ConvertStateImageIndexToCheckState(child.StateImageIndex);
						state = state == -1 || state == childState ? childState : 2;
					}
					if (state != -1)
						node.StateImageIndex = state;
					break;
				case NodesCheckState.UpdateParentStates:
					// Nearest ancestor first, so each higher level is computed from already
					// updated children.
					for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
						UpdateNodes(parent, NodesCheckState.UpdateStateFromChilds);
					break;
			}
		}

		private void Toggle(TreeNode node, TreeViewAction action)
		{
			// Nothing toggles without a StateImageList. Indeterminate, like unchecked, becomes
			// checked.
			if (node != null && StateImageList != null)
				SetCheckState(node, ConvertStateImageIndexToCheckState(node.StateImageIndex) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked, action);
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			// Clicks on the label or elsewhere in the row do not toggle.
			if (HitTest(e.Location).Location == TreeViewHitTestLocations.StateImage)
				Toggle(e.Node, TreeViewAction.ByMouse);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Space)
				Toggle(SelectedNode, TreeViewAction.ByKeyboard);
		}
	}
}

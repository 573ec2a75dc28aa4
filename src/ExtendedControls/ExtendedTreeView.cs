/*
 * A tree view that draws its own node text: it hides lines, and on Vista or later it turns off
 * horizontal scrolling and enables fading expand buttons. DrawNode chooses colours from the node
 * state and tree focus, fills the node bounds and draws a dotted focus outline. Clicking a node,
 * or pressing Enter or Space, stores the node and refreshes the whole tree.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System;
namespace Basis.Windows.Forms.ExtendedControls
{
	class ExtendedTreeView : ThreeStateTreeView
	{
		private TreeNode _Node;

		public ExtendedTreeView()
		{
			this.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.ShowLines = false;
			this.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(ExtendedTreeView_DrawNode);
			this.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(ExtendedTreeView_NodeMouseClick);
			this.KeyDown += new KeyEventHandler(ExtendedTreeView_KeyDown);
		}

		protected override CreateParams CreateParams 
		{
			get 
			{
				CreateParams cp = base.CreateParams;

				if (Basis.Windows.Forms.NativeMethods.IsVistaOrLater)
					cp.Style |= 0x8000; // TVS_NOHSCROLL

				return cp;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (Basis.Windows.Forms.NativeMethods.IsVistaOrLater) //sets the windows vista treeview style
			{
				// The extended style is read first and OR-ed so that styles already set are kept.
				int exStyle = Basis.Windows.Forms.NativeMethods.SendMessage(this.Handle, Basis.Windows.Forms.NativeMethods.TVM_GETEXTENDEDSTYLE, 0, 0);
				exStyle |= 0x40; // TVS_EX_FADEINOUTEXPANDOS
				Basis.Windows.Forms.NativeMethods.SendMessage(this.Handle, Basis.Windows.Forms.NativeMethods.TVM_SETEXTENDEDSTYLE, 0, exStyle);
			}
		}

		private void ExtendedTreeView_DrawNode(object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
		{
			// Nodes with empty bounds, such as those not currently visible, are skipped.
			if (e.Bounds.Height < 1 || e.Bounds.Width < 1)
				return;

			bool focused = (e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused;
			bool selected = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;

			Font font = e.Node.NodeFont ?? (sender as System.Windows.Forms.TreeView).Font;
			Color foreColor = e.Node.TreeView.ForeColor;
			Color backColor = e.Node.TreeView.BackColor;



			// Highlight colours apply only when the tree itself has focus; a selected node in an
			// unfocused tree gets the Control background instead.
			if (focused && e.Node.TreeView.Focused)
			{
				foreColor = System.Drawing.SystemColors.HighlightText;
				backColor = System.Drawing.SystemColors.Highlight;
			}
			else if (selected && !e.Node.TreeView.Focused)
			{
				foreColor = System.Drawing.SystemColors.WindowText;
				backColor = System.Drawing.SystemColors.Control;
			}



			// A node's own ForeColor overrides any state-based colour.
			if (e.Node.ForeColor != Color.Empty)
				foreColor = e.Node.ForeColor;

			using (Brush b = new SolidBrush(backColor))
			{
				e.Graphics.FillRectangle(b, e.Bounds);
			}

			TextRenderer.DrawText(e.Graphics, e.Node.Text, font, e.Bounds, foreColor, TextFormatFlags.Default);

			if (focused)
			{
				Rectangle outline = e.Bounds;
				// The size is shrunk by one pixel because DrawRectangle covers Width + 1 pixels,
				// which keeps the outline inside the bounds.
				outline.Size = new Size(outline.Width - 1, outline.Height - 1);
				using (Pen p = new Pen(InvertColor(System.Drawing.SystemColors.Highlight)))
				{
					e.Graphics.DrawRectangle(p, outline);
				}

				// The dotted black pen is drawn over the inverted-colour rectangle, so the gaps
				// between the dots show the inverted colour.
				using (Pen p = new Pen(Color.Black))
				{
					p.DashStyle = DashStyle.Dot;
					e.Graphics.DrawRectangle(p, outline);
				}
			}
		}

		private Color InvertColor(Color originalColor)
		{
			// Inverts each channel bitwise, giving an opaque colour; for example (0, 120, 215)
			// becomes (255, 135, 40).
			return Color.FromArgb((byte)~originalColor.R, (byte)~originalColor.G, (byte)~originalColor.B);
		}

		private void ExtendedTreeView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
			{
				_Node = SelectedNode;
				// Refresh repaints the whole tree so that every node is drawn again through
				// DrawNode.
				this.Refresh();
			}
		}

		private void ExtendedTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			_Node = e.Node;
			this.Refresh();
		}


	}
}

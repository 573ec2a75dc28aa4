/*
 * Puts an ExtendedTreeView inside an EmbedControlHost and passes the tree's settings, nodes and
 * selection straight through, holding no state of its own. The two forwarded events reach handlers
 * with the wrapper as sender and the inner tree's event data unchanged.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.ExtendedControls;

namespace Basis.Windows.Forms
{
    /// <summary>
    /// Bordered tri-state tree view: hosts an <see cref="ExtendedTreeView"/> and raises its events
    /// with this control as sender.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.TreeView))]
    public class TreeView : EmbedControlHost
    {
        /// <summary>
        /// HideSelection false keeps the selected node highlighted when focus leaves the tree.
        /// </summary>
        private readonly ExtendedTreeView _TreeView = new ExtendedTreeView { BorderStyle = BorderStyle.None, HideSelection = false };

        public event TreeViewEventHandler AfterSelect;
        public event TreeNodeMouseClickEventHandler NodeMouseClick;

        public TreeView()
        {
            EmbeddedControl = _TreeView;
            // Zero padding lets the tree fill the host's EmbedContainer to its edges.
            EmbedContainer.Padding = new Padding(0);
            _TreeView.AfterSelect += (sender, e) => { if (AfterSelect != null) AfterSelect(this, e); };
            _TreeView.NodeMouseClick += (sender, e) => { if (NodeMouseClick != null) NodeMouseClick(this, e); };
        }

        public bool AutoCheckChilds { get { return _TreeView.AutoCheckChilds; } set { _TreeView.AutoCheckChilds = value; } }
        public bool AutoCheckParents { get { return _TreeView.AutoCheckParents; } set { _TreeView.AutoCheckParents = value; } }
        public ImageList ImageList { get { return _TreeView.ImageList; } set { _TreeView.ImageList = value; } }
        public ImageList StateImageList { get { return _TreeView.StateImageList; } set { _TreeView.StateImageList = value; } }
        public bool LabelEdit { get { return _TreeView.LabelEdit; } set { _TreeView.LabelEdit = value; } }

        /// <summary>
        /// Content serialization makes the designer write out the nodes of the inner tree;
        /// SelectedNode below is hidden, so the designer does not save a selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeNodeCollection Nodes { get { return _TreeView.Nodes; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNode SelectedNode { get { return _TreeView.SelectedNode; } set { _TreeView.SelectedNode = value; } }
    }
}

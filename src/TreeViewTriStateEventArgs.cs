namespace Basis.Windows.Forms
{
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Basis.Windows.Forms.ExtendedControls;

    /// <summary>Provides data for the <see cref="ThreeStateTreeView"/> events.</summary>
    public class TreeViewTriStateEventArgs : TreeViewEventArgs
    {
        /// <summary>Gets the tri state of the node (state image index).</summary>
        private readonly int stateImageIndex;

        /// <summary>Initializes a new instance of the System.Windows.Forms.TreeViewEventArgs class.</summary>
        public TreeViewTriStateEventArgs(TreeNode node, TreeViewAction action, int stateImageIndex)
            : base(node, action)
        {            
            // Stored unvalidated; CheckState is derived from this index on every read.
            this.stateImageIndex = stateImageIndex;
        }

        /// <summary>Gets the tri state of the node (state image index).</summary>
        public int StateImageIndex
        {
            get { return this.stateImageIndex; }
        }

        /// <summary>Gets the check state.</summary>
        public CheckState CheckState
        {
            // The conversion is shared with ThreeStateTreeView, so the event and the tree agree on
            // what each index means.
            get { return ThreeStateTreeView.ConvertStateImageIndexToCheckState(this.stateImageIndex); }
        }
    }
}

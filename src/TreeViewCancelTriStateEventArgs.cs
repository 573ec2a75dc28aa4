namespace Basis.Windows.Forms
{
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Basis.Windows.Forms.ExtendedControls;

    /// <summary>Provides data for <see cref="ExtendedControls.ThreeStateTreeView.BeforeCheck"/> event.</summary>
    public class TreeViewCancelTriStateEventArgs : TreeViewCancelEventArgs
    {
        /// <summary>Gets the current tri state of the node (current image index).</summary>
        private readonly int currentStateImageIndex;

        /// <summary>Gets the new tri state of the node (new image index).</summary>
        private readonly int newStateImageIndex;

        /// <summary>
        /// Initializes a new instance of the System.Windows.Forms.TreeViewCancelEventArgs
        /// class with the specified tree node, boolean value indicating whether the event
        /// should be canceled, and an action that raised the event.
        /// </summary>
        public TreeViewCancelTriStateEventArgs(TreeNode node, bool cancel, TreeViewAction action, int currentStateImageIndex, int newStateImageIndex)
            : base(node, cancel, action)
        {
            // The state image index is stored exactly as passed, without range checks; the check
            // state is never stored but derived from it on each read.
            this.currentStateImageIndex = currentStateImageIndex;
            this.newStateImageIndex = newStateImageIndex;
        }

        /// <summary>Gets the current tri state of the node (current image index).</summary>
        public int CurrentStateImageIndex
        {
            // Raw state image index before the change, as given to the constructor.
            get { return this.currentStateImageIndex; }
        }

        /// <summary>Gets the current check state.</summary>
        public CheckState CurrentCheckState
        {
            // The mapping lives in ThreeStateTreeView, so this value always agrees with
            // CurrentStateImageIndex and with the tree's own conversion.
            get { return ThreeStateTreeView.ConvertStateImageIndexToCheckState(this.currentStateImageIndex); }
        }

        /// <summary>Gets the new tri state of the node (new image index).</summary>
        public int NewStateImageIndex
        {
            get { return this.newStateImageIndex; }
        }

        /// <summary>Gets the new check state.</summary>
        public CheckState NewCheckState
        {
            // Derived from NewStateImageIndex by the same conversion, so handlers can compare it
            // with CurrentCheckState before deciding to cancel.
            get { return ThreeStateTreeView.ConvertStateImageIndexToCheckState(this.newStateImageIndex); }
        }
    }
}

/*
 * Supports an ExpandableGroupBox at design time. The control's GroupPanels are reported as
 * associated components, and a verb adds a new group. Left clicks on a group header switch
 * CurrentGroup. When the control or one of its groups is deleted, Groups is kept in step.
 * Initialize subscribes to the selection and component-removing events, and Dispose unsubscribes
 * from them. Every change to Groups is bracketed by OnComponentChanging and OnComponentChanged, so
 * the designer records it as a change to the control.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Basis.Windows.Forms.GroupBox;
using Basis.Windows.Forms.Utilities;

namespace Basis.Windows.Forms.Design
{
    internal class ExpandableGroupBoxDesigner : ParentControlDesigner 
    {
        private ISelectionService _SelectionService;
        private IComponentChangeService _ChangeService;
        private ExpandableGroupBox _Control;

        /// <summary>
        /// The null checks cover a designer that is disposed before Initialize has stored the
        /// services.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_SelectionService != null)
            {
                _SelectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
            }

            if (_ChangeService != null)
            {
                _ChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Returning Groups makes the designer copy and delete the groups together with the
        /// control.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get { return _Control.Groups; }
        }

        /// <summary>
        /// A new collection is built on every read. Its single verb runs OnAddTab.
        /// </summary>
        public override System.ComponentModel.Design.DesignerVerbCollection Verbs
        {
            get
            {
                return new System.ComponentModel.Design.DesignerVerbCollection(new System.ComponentModel.Design.DesignerVerb[]
				{
					new System.ComponentModel.Design.DesignerVerb("Add Tabpage", new EventHandler(OnAddTab))

				});

            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            // The cast yields null if the component is not an ExpandableGroupBox; GetHitTest
            // checks for this.
            _Control = component as ExpandableGroupBox;

            _SelectionService = GetService(typeof(ISelectionService)) as ISelectionService;

            _SelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

            _ChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            _ChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
        }

        /// <summary>
        /// The point arrives in screen coordinates. Returning true passes the mouse to the control
        /// instead of the designer. The test sits inside the loop, so a box with no groups always
        /// returns false, even inside ContainerArea.
        /// </summary>
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            if (_Control != null)
            {
                point = _Control.PointToClient(point);

                foreach (GroupPanel page in _Control.Groups)
                {
                    if (page.Item.Bounds.Contains(point) || _Control.ContainerArea.Contains(point))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// After normal handling, a left button press selects the group whose header lies under the
        /// cursor. Header bounds are converted to screen coordinates to match
        /// Control.MousePosition. If headers overlap, the last match wins.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            // WM_LBUTTONDOWN
            if (m.Msg == NativeMethods.WM_LBUTTONDOWN)
            {
                Point point = Control.MousePosition;

                foreach (GroupPanel page in _Control.Groups)
                {
                    Rectangle rect = page.Item.Bounds;

                    rect.Location = _Control.PointToScreen(rect.Location);

                    if (rect.Contains(point))
                    {
                        _Control.CurrentGroup = page;
                    }
                }
            }
        }

        private void OnAddTab(object sender, EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            // The transaction groups the creation and the addition into one undoable step.
            DesignerTransaction trans = host.CreateTransaction("Add Group");

            // Creating the panel through the host gives it a site and a name in the designer.
            GroupPanel tp = host.CreateComponent(typeof(GroupPanel)) as GroupPanel;

            _ChangeService.OnComponentChanging(_Control, null);

            _Control.Groups.Add(tp);

            _ChangeService.OnComponentChanged(_Control, null, null, null);

            trans.Commit();

            // The new group is made current only after the transaction has been committed.
            _Control.CurrentGroup = tp;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The order of steps matters here. Each group is removed from Groups before it is
        /// destroyed. Destroying a group raises ComponentRemoving again for that group, and this
        /// handler then finds it missing from Groups and does nothing more.
        /// </summary>
        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (e.Component == _Control)
            {
                // The loop always takes index 0, so it ends once every group has been removed.
                while (_Control.Groups.Count > 0)
                {
                    _ChangeService.OnComponentChanging(_Control, null);

                    GroupPanel tp = _Control.Groups[0];

                    _Control.Groups.RemoveAt(0);

                    host.DestroyComponent(tp);

                    _ChangeService.OnComponentChanged(_Control, null, null, null);
                }
            }
            else if (e.Component is GroupPanel)
            {
                GroupPanel tp = e.Component as GroupPanel;

                // The Contains check skips GroupPanels that belong to another box or have already
                // been removed.
                if (_Control.Groups.Contains(tp))
                {
                    _ChangeService.OnComponentChanging(_Control, null);

                    _Control.Groups.Remove(tp);

                    _ChangeService.OnComponentChanged(_Control, null, null, null);
                }
            }
        }
    }
}

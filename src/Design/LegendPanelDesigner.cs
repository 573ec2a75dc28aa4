/*
 * Supports a LegendPanel at design time. The panel's LegendItems are reported as associated
 * components, and an "Add Item" verb creates a new item. When the panel or one of its items is
 * deleted, Items is kept in step. Initialize subscribes to the selection and component-removing
 * events, and Dispose unsubscribes from them. Every change to Items is bracketed by
 * OnComponentChanging and OnComponentChanged, so the designer records it as a change to the panel.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Basis.Windows.Forms.Legend;

namespace Basis.Windows.Forms.Design
{
    internal class LegendPanelDesigner : ParentControlDesigner 
    {
        private ISelectionService _SelectionService;
        private IComponentChangeService _ChangeService;
        private LegendPanel _Control;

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
        /// Returning Items makes the designer copy and delete the items together with the panel.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get { return _Control.Items; }
        }

        public override System.ComponentModel.Design.DesignerVerbCollection Verbs
        {
            get
            {
                return new System.ComponentModel.Design.DesignerVerbCollection(new System.ComponentModel.Design.DesignerVerb[]
				{
					new System.ComponentModel.Design.DesignerVerb("Add Item", new EventHandler(OnAddItem))

				});

            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            // The cast yields null if the component is not a LegendPanel; GetHitTest checks for
            // this.
            _Control = component as LegendPanel;

            _SelectionService = GetService(typeof(ISelectionService)) as ISelectionService;

            _SelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

            _ChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            _ChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
        }

        /// <summary>
        /// The screen point is converted to client coordinates. The method returns true only over
        /// an item's bounds, so clicks on items reach the panel, while clicks on empty space stay
        /// with the designer.
        /// </summary>
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            if (_Control != null)
            {
                point = _Control.PointToClient(point);

                foreach (LegendItem item in _Control.Items)
                {
                    if (item.Bounds.Contains(point))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        private void OnAddItem(object sender, EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            // One transaction covers both creating the item and adding it, so a single undo
            // reverses both.
            DesignerTransaction trans = host.CreateTransaction("Add Group");

            // Creating the item through the host gives it a site and a name in the designer.
            LegendItem item = host.CreateComponent(typeof(LegendItem)) as LegendItem;

            _ChangeService.OnComponentChanging(_Control, null);

            _Control.Items.Add(item);

            _ChangeService.OnComponentChanged(_Control, null, null, null);

            trans.Commit();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The order of steps matters here. Each item is removed from Items before it is destroyed.
        /// Destroying an item raises ComponentRemoving again for that item, and this handler then
        /// finds it missing from Items and does nothing more.
        /// </summary>
        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (e.Component == _Control)
            {
                // The loop always takes index 0, so it ends once every item has been removed.
                while (_Control.Items.Count > 0)
                {
                    _ChangeService.OnComponentChanging(_Control, null);

                    LegendItem item = _Control.Items[0];

                    _Control.Items.RemoveAt(0);

                    host.DestroyComponent(item);

                    _ChangeService.OnComponentChanged(_Control, null, null, null);
                }
            }
            else if (e.Component is LegendItem)
            {
                LegendItem item = e.Component as LegendItem;

                // The Contains check skips items that belong to another panel or have already been
                // removed.
                if (_Control.Items.Contains(item))
                {
                    _ChangeService.OnComponentChanging(_Control, null);

                    _Control.Items.Remove(item);

                    _ChangeService.OnComponentChanged(_Control, null, null, null);
                }
            }
        }
    }
}

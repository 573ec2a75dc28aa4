/*
 * Supports the TabStrip control at design time. Its TabStripPages are reported as associated
 * components, and an "Add Tabpage" verb adds a page. Left clicks on a page's tab select that page.
 * When the strip or one of its pages is deleted, TabPages is kept in step. Initialize subscribes
 * to the selection and component-removing events, and Dispose unsubscribes from them. Every change
 * to TabPages is bracketed by OnComponentChanging and OnComponentChanged, so the designer records
 * it as a change to the strip.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Basis.Windows.Forms.Design
{
    internal class TabStripDesigner : ParentControlDesigner 
    {
        private ISelectionService _SelectionService;
        private IComponentChangeService _ChangeService;
        private Basis.Windows.Forms.TabStrip.TabStrip _Control;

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
        /// Returning TabPages makes the designer copy and delete the pages together with the strip.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get { return _Control.TabPages; }
        }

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

            // The cast yields null if the component is not a TabStrip; GetHitTest checks for this.
            _Control = component as Basis.Windows.Forms.TabStrip.TabStrip;

            _SelectionService = GetService(typeof(ISelectionService)) as ISelectionService;

            _SelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

            _ChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            _ChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
        }

        /// <summary>
        /// The point arrives in screen coordinates. The method returns true over a tab or over
        /// ContainerArea, which hands the mouse to the control. The test sits inside the loop, so a
        /// strip with no pages always returns false.
        /// </summary>
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            if (_Control != null)
            {
                point = _Control.PointToClient(point);

                foreach (Basis.Windows.Forms.TabStrip.TabStripPage page in _Control.TabPages)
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
        /// After normal handling, a left button press selects the page whose tab lies under the
        /// cursor. Tab bounds are moved to screen coordinates to match Control.MousePosition. If
        /// tabs overlap, the last match wins.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            // WM_LBUTTONDOWN
            if (m.Msg == NativeMethods.WM_LBUTTONDOWN)
            {
                Point point = Control.MousePosition;

                foreach (Basis.Windows.Forms.TabStrip.TabStripPage page in _Control.TabPages)
                {
                    Rectangle rect = page.Item.Bounds;

                    rect.Location = _Control.PointToScreen(rect.Location);

                    if (rect.Contains(point))
                    {
                        _Control.SelectedTab = page;
                    }
                }
            }
        }

        private void OnAddTab(object sender, EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            // One transaction covers creating the page and adding it, so a single undo reverses
            // both.
            DesignerTransaction trans = host.CreateTransaction("Add Tabpage");

            // Creating the page through the host gives it a site and a name in the designer.
            Basis.Windows.Forms.TabStrip.TabStripPage tp = host.CreateComponent(typeof(Basis.Windows.Forms.TabStrip.TabStripPage)) as Basis.Windows.Forms.TabStrip.TabStripPage;

            _ChangeService.OnComponentChanging(_Control, null);

            _Control.TabPages.Add(tp);

            _ChangeService.OnComponentChanged(_Control, null, null, null);

            trans.Commit();

            // The new page is selected only after the transaction has been committed.
            _Control.SelectedTab = tp;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The order of steps matters here. Each page is removed from TabPages before it is
        /// destroyed. Destroying a page raises ComponentRemoving again for that page, and this
        /// handler then finds it missing from TabPages and does nothing more.
        /// </summary>
        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (e.Component == _Control)
            {
                // The loop always takes index 0, so it ends once every page has been removed.
                while (_Control.TabPages.Count > 0)
                {
                    _ChangeService.OnComponentChanging(_Control, null);

                    Basis.Windows.Forms.TabStrip.TabStripPage tp = _Control.TabPages[0];

                    _Control.TabPages.RemoveAt(0);

                    host.DestroyComponent(tp);

                    _ChangeService.OnComponentChanged(_Control, null, null, null);
                }
            }
            else if (e.Component is Basis.Windows.Forms.TabStrip.TabStripPage)
            {
                Basis.Windows.Forms.TabStrip.TabStripPage tp = e.Component as Basis.Windows.Forms.TabStrip.TabStripPage;

                // The Contains check skips pages that belong to another strip or have already been
                // removed.
                if (_Control.TabPages.Contains(tp))
                {
                    _ChangeService.OnComponentChanging(_Control, null);

                    _Control.TabPages.Remove(tp);

                    _ChangeService.OnComponentChanged(_Control, null, null, null);
                }
            }
        }
    }
}

/*
 * Design-time support for a ButtonList, a parent control whose Items collection holds
 * ButtonListItem components. Initialize caches the control and subscribes to the selection and
 * component-change services, and Dispose unsubscribes them. The "Add Item" verb creates a new item
 * through the designer host, while OnComponentRemoving keeps Items in step when items or the list
 * itself are deleted. Every change to Items is bracketed by OnComponentChanging/OnComponentChanged
 * so that serialization and undo record it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;

namespace Basis.Windows.Forms.Design
{
	/// <summary>
	/// Derives from ParentControlDesigner, so the ButtonList can also host other controls dropped
	/// onto it at design time.
	/// </summary>
	public class ButtonListDesigner : ParentControlDesigner
	{
		private ISelectionService _selectionService;
		private IComponentChangeService _changeService;
		private ButtonList _control;

		/// <summary>
		/// Both services are null-checked because Dispose can run without Initialize having stored
		/// them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_selectionService != null)
			{
				_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);					
			}
			if (_changeService != null)
			{
				_changeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Reports the items as the list's associated components, so designer operations on the
		/// list such as copying carry its items along.
		/// </summary>
		public override ICollection AssociatedComponents 
		{
			get
			{
				return _control.Items;
			}
		}

    public override DesignerVerbCollection Verbs
    {
      get
      {
        return new DesignerVerbCollection(new DesignerVerb[]
          {
            new DesignerVerb("Add Item",	new EventHandler(OnAddItem))
          }
          );
      }
    }

    /// <summary>
    /// base.Initialize must run first so that GetService can resolve services through the
    /// component's site. If the component is not a ButtonList, _control is left null.
    /// </summary>
    public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_control = component as ButtonList;
      _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
      _selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			_changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_changeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
		}

    /// <summary>
    /// The host creates the item as a sited component, and the transaction groups the creation and
    /// the Items change into one undo unit labelled "Add Item".
    /// </summary>
    private void OnAddItem(object sender, EventArgs e) 
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			DesignerTransaction transaction = host.CreateTransaction("Add Item");
			ButtonListItem item = host.CreateComponent(typeof(ButtonListItem)) as ButtonListItem;

			_changeService.OnComponentChanging(_control, null);
			_control.Items.Add(item);
			_changeService.OnComponentChanged(_control, null, null, null);

			transaction.Commit();
    }

		private void OnSelectionChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Handles two cases: the list itself is being deleted, or one of its items is being
		/// deleted on its own.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (e.Component == _control)
			{
				// Drains the list from the front. With three items, index 0 is removed and
				// destroyed three times and the loop stops at Count 0. Each pass sends its own
				// changing/changed pair.
				while (_control.Items.Count > 0)
				{
					_changeService.OnComponentChanging(_control, null);
					ButtonListItem button = _control.Items[0];
					_control.Items.RemoveAt(0);
					host.DestroyComponent(button);
					_changeService.OnComponentChanged(_control, null, null, null);
				}
			}
			else if (e.Component is ButtonListItem)
			{
				ButtonListItem button = e.Component as ButtonListItem;
				// Items that belong to another list fail Contains and are left alone.
				if (_control.Items.Contains(button))
				{
					_changeService.OnComponentChanging(_control, null);
					_control.Items.Remove(button);
					_changeService.OnComponentChanged(_control, null, null, null);
				}
			}
		}

		/// <summary>
		/// Returning true makes the designer pass the mouse to the control at design time. This
		/// happens only when the screen point, once converted to client coordinates, falls inside
		/// some item's ItemBounds.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			point = _control.PointToClient(point);

			foreach (ButtonListItem item in _control.Items)
			{
				if (item.ItemBounds.Contains(point))
				{
					return true;
				}
			}
			return false;
		}

  }
}

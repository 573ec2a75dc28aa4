/*
 * Design-time support for OutlookNavigator, whose Groups collection holds NavigatorGroup
 * components shown as buttons in a ButtonContainer. Initialize subscribes to the selection and
 * change services, and Dispose removes the handlers. Clicks on group buttons in the designer
 * switch CurrentGroup, and the "Add Tabpage" verb creates a group and makes it current.
 * OnComponentRemoving keeps Groups in step with deletions, and each change is wrapped in
 * changing/changed notifications so undo and serialization see it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using Basis.Windows.Forms;
using Basis.Windows.Forms.Navigator;

namespace Basis.Windows.Forms.Design
{
	class OutlookNavigatorDesigner : ParentControlDesigner
	{
		private ISelectionService _SelectionService;
		private IComponentChangeService _ChangeService;
		private OutlookNavigator _Control;

		/// <summary>
		/// Null checks cover a designer disposed before Initialize ran.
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

			base.Dispose (disposing);
		}

		/// <summary>
		/// Makes the groups the navigator's associated components, so designer operations on the
		/// navigator include them.
		/// </summary>
		public override ICollection AssociatedComponents 
		{
			get
			{
				return _Control.Groups;
			}
		}

    public override DesignerVerbCollection Verbs
    {
      get
      {
        return new DesignerVerbCollection(new DesignerVerb[]
          {
            new DesignerVerb("Add Tabpage",	new EventHandler(OnAddTab))
          }
        );
      }
    }

    /// <summary>
    /// GetService works only after base.Initialize has sited the designer.
    /// </summary>
    public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_Control = component as OutlookNavigator;
      _SelectionService = GetService(typeof(ISelectionService)) as ISelectionService;
      _SelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			_ChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_ChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
		}

		/// <summary>
		/// The point arrives in screen coordinates, so each button's bounds and the client area are
		/// converted to screen before testing. With no groups the loop never runs and every point
		/// returns false.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			if (_Control != null)
			{
				foreach (NavigatorGroup group in _Control.Groups)
				{
					Rectangle rect = _Control.ButtonContainer.RectangleToScreen(_Control.Buttons[group].Bounds);
					if (rect.Contains(point))
					{
						return true;
					}
					
					if (_Control.RectangleToScreen(_Control.ClientArea).Contains(point))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The base handles the message first. On a left click the cursor is mapped into
		/// ButtonContainer coordinates and each group's button is tested; if several buttons
		/// contain the point, the last matching group becomes current.
		/// </summary>
		protected override void WndProc(ref Message m)
		{			
			base.WndProc (ref m);
			if (m.Msg == NativeMethods.WM_LBUTTONDOWN)
			{
				Point p = Control.MousePosition;
				Point client = _Control.ButtonContainer.PointToClient(p);
				foreach (NavigatorGroup group in _Control.Groups)
				{
					if (_Control.Buttons[group].Bounds.Contains(client))
					{
						_Control.CurrentGroup = group;
					}
				}
			}
		}

    /// <summary>
    /// The new group is created and added inside one transaction. It is made current only after the
    /// commit, so the designer shows it at once.
    /// </summary>
    private void OnAddTab(object sender, EventArgs e) 
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			DesignerTransaction transaction = host.CreateTransaction("Add Button");
			NavigatorGroup group = host.CreateComponent(typeof(NavigatorGroup)) as NavigatorGroup;

			_ChangeService.OnComponentChanging(_Control, null);
			_Control.Groups.Add(group);
			_ChangeService.OnComponentChanged(_Control, null, null, null);

			transaction.Commit();
			_Control.CurrentGroup = group;
    }

		private void OnSelectionChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Deleting the navigator destroys each of its groups from index 0 until none remain.
		/// Deleting a single group only removes it from Groups if this navigator holds it.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (e.Component == _Control)
			{
				while (_Control.Groups.Count > 0)
				{
					_ChangeService.OnComponentChanging(_Control, null);
					NavigatorGroup group = _Control.Groups[0];
					_Control.Groups.RemoveAt(0);
					host.DestroyComponent(group);
					_ChangeService.OnComponentChanged(_Control, null, null, null);
				}
			}
			else if (e.Component is NavigatorGroup)
			{
				NavigatorGroup group = e.Component as NavigatorGroup;
				if (_Control.Groups.Contains(group))
				{
					_ChangeService.OnComponentChanging(_Control, null);
					_Control.Groups.Remove(group);
					_ChangeService.OnComponentChanged(_Control, null, null, null);
				}
			};
		}
	}
}

using System;
using System.Collections;

namespace Basis.Windows.Forms.Navigator
{
	/// <summary>
	/// The navigator's groups. While IsUpdating, adding and removing raise no events.
	/// </summary>
	public class NavigatorGroupCollection : CollectionBase
	{
		private int _UpdateCount;

		internal event EventHandler<NavigatorGroupEventArgs> AfterGroupAdded;
		internal event EventHandler<NavigatorGroupEventArgs> AfterGroupRemoved;
		internal event EventHandler<NavigatorGroupEventArgs> BeforeGroupRemoved;
		internal event EventHandler AfterCleared;

		public bool IsUpdating
		{
			get { return _UpdateCount > 0; }
		}

		public void BeginUpdate()
		{
			_UpdateCount++;
		}

		public void EndUpdate()
		{
			if (_UpdateCount > 0)
				_UpdateCount--;
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			// A group without a position takes its insert position.
			NavigatorGroup group = (NavigatorGroup)value;
			if (group.VisibleIndex < 0)
			{
				group.BeginUpdate();
				group.VisibleIndex = index;
				group.EndUpdate();
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (!IsUpdating && AfterGroupAdded != null)
				AfterGroupAdded(this, new NavigatorGroupEventArgs((NavigatorGroup)value));
		}

		/// <summary>
		/// Runs for Remove and RemoveAt alike, while the group is still in the list.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			if (!IsUpdating && BeforeGroupRemoved != null)
				BeforeGroupRemoved(this, new NavigatorGroupEventArgs((NavigatorGroup)value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (!IsUpdating && AfterGroupRemoved != null)
				AfterGroupRemoved(this, new NavigatorGroupEventArgs((NavigatorGroup)value));
		}

		/// <summary>
		/// Raised before the list is emptied, so handlers still see the old groups.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();
			if (AfterCleared != null)
				AfterCleared(this, EventArgs.Empty);
		}

		public void Add(NavigatorGroup item)
		{
			List.Add(item);
		}

		public void Insert(int index, NavigatorGroup item)
		{
			List.Insert(index, item);
		}

		public void Remove(NavigatorGroup item)
		{
			List.Remove(item);
		}

		public NavigatorGroup this[int index]
		{
			get { return (NavigatorGroup)List[index]; }
		}

		/// <summary>
		/// The first group with that key, or null.
		/// </summary>
		public NavigatorGroup this[string key]
		{
			get
			{
				foreach (NavigatorGroup item in List)
				{
					if (item.Key == key)
						return item;
				}
				return null;
			}
		}

		public int IndexOf(NavigatorGroup item)
		{
			return List.IndexOf(item);
		}

		public bool Contains(NavigatorGroup item)
		{
			return List.Contains(item);
		}
	}
}

/*
 * Event data that pairs a navigator group with an index. Both are fixed at construction.
 */
using System;
namespace Basis.Windows.Forms.Navigator
{
	public class NavigatorEventArgs : EventArgs
	{
		private NavigatorGroup _Group;
		private int _Index;
    public NavigatorEventArgs(NavigatorGroup group, int index)
    {
      _Group = group;
      _Index = index;
    }
    public NavigatorGroup Group 
    {
      get
      {
        return _Group;
      }
    }
    public int Index 
    {
      get
      {
        return _Index;
      }
    }
	}
}

/*
 * Event data carrying a single navigator group, set when the event args are constructed.
 */
using System;
namespace Basis.Windows.Forms.Navigator
{
  public class NavigatorGroupEventArgs : EventArgs
  {
    private NavigatorGroup _Group;

    public NavigatorGroupEventArgs(NavigatorGroup group)
    {
      _Group = group;
    }

    public NavigatorGroup Group 
    {
      get
      {
        return _Group;
      }
    }
  }
}

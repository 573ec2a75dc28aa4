/*
 * Cancellable event data naming a navigator group and an index. Cancel is set from the constructor
 * and can be changed by handlers.
 */
using System.ComponentModel;
namespace Basis.Windows.Forms.Navigator
{
	public class NavigatorCancelEventArgs : CancelEventArgs
	{
    private NavigatorGroup _Group;
    private int _Index;

    public NavigatorCancelEventArgs(NavigatorGroup group, int index, bool cancel) 
    {
      Cancel = cancel;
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

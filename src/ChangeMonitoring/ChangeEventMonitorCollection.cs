using System.ComponentModel;
using System.Windows.Forms;

namespace Basis.Windows.Forms.ChangeMonitoring
{
  /// <summary>
  /// The monitors of a provider, one per control. Changed is the list's ListChanged.
  /// </summary>
  internal class ChangeEventMonitorCollection : BindingList<ChangeEventMonitor>
  {
    public event ListChangedEventHandler Changed
    {
      add { ListChanged += value; }
      remove { ListChanged -= value; }
    }

    /// <summary>Gets the monitor of the control, created on first use.</summary>
    public ChangeEventMonitor this[Control control]
    {
      get
      {
        foreach (ChangeEventMonitor monitor in this)
        {
          if (monitor.ControlToMonitor == control)
            return monitor;
        }

        ChangeEventMonitor created = new ChangeEventMonitor(control);
        Add(created);
        return created;
      }
    }
  }
}

using System.ComponentModel;
using System.Windows.Forms;

namespace Basis.Windows.Forms.ChangeMonitoring
{
  /// <summary>
  /// The monitors of a provider, one per control. Changed passes on the list changes; a removal is
  /// announced while the monitor is still at its index.
  /// </summary>
  internal class ChangeEventMonitorCollection : BindingList<ChangeEventMonitor>
  {
    public event ListChangedEventHandler Changed;

    public ChangeEventMonitorCollection()
    {
      ListChanged += (sender, e) =>
      {
        if (e.ListChangedType != ListChangedType.ItemDeleted && e.ListChangedType != ListChangedType.Reset)
          OnChanged(e);
      };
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

    protected override void RemoveItem(int index)
    {
      OnChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
      base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
      while (Count > 0)
        RemoveAt(Count - 1);
    }

    private void OnChanged(ListChangedEventArgs e)
    {
      if (Changed != null)
        Changed(this, e);
    }
  }
}

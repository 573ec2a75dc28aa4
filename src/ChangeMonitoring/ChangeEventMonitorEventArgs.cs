/*
 * Carries a ChangeEventMonitor to event handlers such as the provider's AfterChanged handler,
 * which reads its Changed flag.
 */
using System;

namespace Basis.Windows.Forms.ChangeMonitoring
{
  class ChangeEventMonitorEventArgs : EventArgs
  {
    private readonly ChangeEventMonitor _Monitor;

    public ChangeEventMonitorEventArgs(ChangeEventMonitor monitor)
    {
      _Monitor = monitor;
    }

    public ChangeEventMonitor Monitor
    {
      get { return _Monitor; }
    }
  }
}

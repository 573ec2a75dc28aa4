/*
 * Tracks whether one control's value has moved away from a baseline. It hooks, through reflection,
 * the event named by EventName and reads the property named by ValueName. Each assignment to
 * ShouldMonitor, EventName or ValueName runs Setup. Setup unhooks the old handler, hooks the new
 * event when monitoring is on, resets Changed to false, retakes the baseline and raises
 * PropertyChanged. When the hooked event fires, Control_Changed compares the current value with
 * the baseline and raises AfterChanged only when Changed flips.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Basis.Windows.Forms.ChangeMonitoring
{
  /// <summary>
  /// Watches one control: on each EventName event the ValueName value is compared with the value
  /// taken as baseline; AfterChanged is raised when Changed flips.
  /// </summary>
  internal class ChangeEventMonitor : INotifyPropertyChanged
  {
    private readonly Control _Control;
    private bool _ShouldMonitor;
    private string _EventName;
    private string _ValueName;
    private bool _Changed;
    /// <summary>
    /// The value Control_Changed compares against; retaken by Setup and by setting Changed to
    /// false.
    /// </summary>
    private object _Baseline;
    /// <summary>
    /// Kept with _Handler so the next Setup removes the delegate from the same event it was added
    /// to.
    /// </summary>
    private EventInfo _Event;
    private Delegate _Handler;

    public event PropertyChangedEventHandler PropertyChanged;
    internal event EventHandler<ChangeEventMonitorEventArgs> AfterChanged;

    public ChangeEventMonitor(Control control)
    {
      _Control = control;
    }

    public Control ControlToMonitor
    {
      get { return _Control; }
    }

    public bool ShouldMonitor
    {
      get { return _ShouldMonitor; }
      set { _ShouldMonitor = value; Setup("ShouldMonitor"); }
    }

    public string EventName
    {
      get { return _EventName; }
      set { _EventName = value; Setup("EventName"); }
    }

    public string ValueName
    {
      get { return _ValueName; }
      set { _ValueName = value; Setup("ValueName"); }
    }

    /// <summary>Setting false takes the current value as the new baseline.</summary>
    public bool Changed
    {
      get { return _Changed; }
      set
      {
        if (!value)
          _Baseline = GetValue();
        _Changed = value;
      }
    }

    private object GetValue()
    {
      // No name or no public instance property of that name gives null, so baseline and current
      // value are both null and Changed stays false.
      PropertyInfo property = string.IsNullOrEmpty(_ValueName) ? null : _Control.GetType().GetProperty(_ValueName);
      return property == null ? null : property.GetValue(_Control, null);
    }

    /// <summary>Hooks the named event while monitoring is on and takes the baseline.</summary>
    private void Setup(string propertyName)
    {
      // Unhook before the lookup below replaces _Event, so a control never holds two handlers from
      // this monitor.
      if (_Handler != null)
        _Event.RemoveEventHandler(_Control, _Handler);
      _Handler = null;

      // An unknown event name also yields null, so nothing is hooked.
      _Event = _ShouldMonitor && !string.IsNullOrEmpty(_EventName) ? _Control.GetType().GetEvent(_EventName) : null;
      if (_Event != null)
      {
        // Control_Changed is private, hence the NonPublic flag; CreateDelegate throws if the
        // event's handler type cannot bind to (object, EventArgs).
        _Handler = Delegate.CreateDelegate(_Event.EventHandlerType, this, GetType().GetMethod("Control_Changed", BindingFlags.NonPublic | BindingFlags.Instance));
        _Event.AddEventHandler(_Control, _Handler);
      }

      // Reset on every Setup, whether monitoring is on or off.
      _Changed = false;
      _Baseline = GetValue();

      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    private void Control_Changed(object sender, EventArgs e)
    {
      // Static Equals also handles nulls. With baseline "abc", text "abd" sets Changed true and
      // raises AfterChanged; editing back to "abc" flips it to false and raises it again.
      bool changed = !Equals(GetValue(), _Baseline);
      if (changed != _Changed)
      {
        _Changed = changed;
        if (AfterChanged != null)
          AfterChanged(this, new ChangeEventMonitorEventArgs(this));
      }
    }
  }
}

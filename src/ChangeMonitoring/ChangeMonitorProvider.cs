/*
 * An extender provider that adds Monitor, ValueName and ChangeEventToMonitor properties to any
 * Control and tracks which monitored controls have changed. Settings for each control live in a
 * ChangeEventMonitorCollection indexed by control. The collection's list-change events attach or
 * detach the provider on each monitor's AfterChanged, and on an item change they fill in default
 * event and value names for known control types. Changed monitors are kept in _ChangedControls,
 * and adding, removing or resetting them raises AfterChangeCountChanged for consumers such as
 * ChangeMonitorContainer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace Basis.Windows.Forms.ChangeMonitoring
{
  [ToolboxItem(true)]
  [ProvideProperty("Monitor", typeof(Control))]
  [ProvideProperty("ValueName", typeof(Control))]
  [ProvideProperty("ChangeEventToMonitor", typeof(Control))]
  public class ChangeMonitorProvider : Component, IExtenderProvider
  {
    #region Felder
    private readonly ChangeEventMonitorCollection _Monitors;
    /// <summary>
    /// Monitors currently marked changed, in the order they were added.
    /// </summary>
    private readonly List<ChangeEventMonitor> _ChangedControls;
    #endregion

    #region Ereignisse
    public event EventHandler AfterChangeCountChanged;
    #endregion

    #region Konstruktoren
    public ChangeMonitorProvider()
      : base()
    {
      _Monitors = new ChangeEventMonitorCollection();
      _Monitors.Changed += Monitors_Changed;

      _ChangedControls = new List<ChangeEventMonitor>();
    }
    #endregion

    #region Eigenschaften
    /// <summary>
    /// Builds a new list of controls on each read, so callers that change it leave the provider's
    /// state untouched.
    /// </summary>
    public List<Control> ChangedControls
    {
      get
      {
        List<Control> result = new List<Control>();
        foreach (ChangeEventMonitor monitor in _ChangedControls)
        {
          result.Add(monitor.ControlToMonitor);
        }

        return result;
      }
    }
    #endregion

    /// <summary>
    /// The designer finds this pair, GetMonitor and SetMonitor, by name from the
    /// ProvideProperty("Monitor") attribute; the other Get and Set pairs follow the same
    /// convention.
    /// </summary>
    [Category("Change Monitoring")]
    [DefaultValue(false)]
    public bool GetMonitor(Control ctrl)
    {
      return _Monitors[ctrl].ShouldMonitor;
    }

    public void SetMonitor(Control ctrl, bool value)
    {
      _Monitors[ctrl].ShouldMonitor = value;
    }

    [Category("Change Monitoring")]
    [DefaultValue(null)]
    public string GetChangeEventToMonitor(Control ctrl)
    {
      return _Monitors[ctrl].EventName;
    }

    /// <summary>
    /// Null or empty clears the event name. Any other name must be a public event on the control's
    /// runtime type, otherwise ArgumentException is thrown; for example "Foo" on a TextBox throws.
    /// </summary>
    public void SetChangeEventToMonitor(Control ctrl, string changeEvent)
    {
      if (!string.IsNullOrEmpty(changeEvent) &&
          (ctrl.GetType().GetEvent(changeEvent) == null))
      {
        throw new ArgumentException(changeEvent +
          " is not an event of " + ctrl.GetType());
      }

      _Monitors[ctrl].EventName = changeEvent;
    }

    [Category("Change Monitoring")]
    [DefaultValue(null)]
    public string GetValueName(Control ctrl)
    {
      return _Monitors[ctrl].ValueName;
    }

    /// <summary>
    /// Same rule as for events: a non-empty name must be a public property of the control's runtime
    /// type.
    /// </summary>
    public void SetValueName(Control ctrl, string valueName)
    {
      if (!string.IsNullOrEmpty(valueName) &&
        (ctrl.GetType().GetProperty(valueName) == null))
      {
        throw new ArgumentException(valueName +
          " is not a property of " + ctrl.GetType());
      }

      _Monitors[ctrl].ValueName = valueName;
    }
   
    #region Methoden
    /// <summary>
    /// Clears every monitor's Changed flag and the changed list, then raises
    /// AfterChangeCountChanged even when the list was already empty.
    /// </summary>
    public void Reset()
    {
      foreach (ChangeEventMonitor monitor in _Monitors)
      {
        monitor.Changed = false;
      }

      _ChangedControls.Clear();
      this.OnAfterChangeCountChanged();
    }

    /// <summary>
    /// Marks a control as changed by hand. A null ctrl fails CanExtend and is ignored, and the
    /// Contains check keeps each monitor in the list only once.
    /// </summary>
    public void MarkAsChanged(Control ctrl)
    {
      if (this.CanExtend(ctrl))
      {
        ChangeEventMonitor monitor = _Monitors[ctrl];

        monitor.Changed = true;
        if (!_ChangedControls.Contains(monitor))
          _ChangedControls.Add(monitor);

        this.OnAfterChangeCountChanged();
      }
    }

    /// <summary>
    /// Setzt wieder die Standard-Einstellungen der festgelegten Eigenschaft.
    /// </summary>
    public void SetDefaultConfiguration(Control ctrl)
    {
      ChangeEventMonitor monitor = _Monitors[ctrl];
      
      if (monitor != null)
      {
        monitor.EventName = monitor.ValueName = null;
        // Replays an ItemChanged notification so Monitors_Changed refills the default event and
        // value names now that both are cleared, provided ShouldMonitor is set.
        Monitors_Changed(this, new ListChangedEventArgs(ListChangedType.ItemChanged, _Monitors.IndexOf(monitor)));
      }
    }
    #endregion

    #region PrivateMethoden
    private void Monitors_Changed(object sender, ListChangedEventArgs e)
    {
      ChangeEventMonitor monitor = _Monitors[e.NewIndex];

      switch (e.ListChangedType)
      {
        case ListChangedType.ItemAdded:
          monitor.AfterChanged += Monitor_AfterChanged;
          break;
        case ListChangedType.ItemChanged:
          // Defaults are applied only when monitoring is on and neither name was set, so names
          // chosen in the designer are kept. The Set methods still validate each default against
          // the control type.
          if (monitor.ShouldMonitor
          && string.IsNullOrEmpty(monitor.ValueName)
          && string.IsNullOrEmpty(monitor.EventName))
          {
            if (monitor.ControlToMonitor is System.Windows.Forms.DateTimePicker)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "ValueChanged");
              this.SetValueName(monitor.ControlToMonitor, "Value");
            }
            else if (monitor.ControlToMonitor is DateTimeBox)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "ValueChanged");
              this.SetValueName(monitor.ControlToMonitor, "Value");
            }
            else if (monitor.ControlToMonitor is NumericBox)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "ValueChanged");
              this.SetValueName(monitor.ControlToMonitor, "Value");
            }
            else if (monitor.ControlToMonitor is TextBoxGrid)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "SelectedValueChanged");
              this.SetValueName(monitor.ControlToMonitor, "SelectedValue");
            }
            else if (monitor.ControlToMonitor is CheckBox)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "CheckedChanged");
              this.SetValueName(monitor.ControlToMonitor, "Checked");
            }
            else if (monitor.ControlToMonitor is ComboBox)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "SelectedIndexChanged");
              this.SetValueName(monitor.ControlToMonitor, "SelectedIndex");
            }

            // These two checks are separate from the else-if chain above, so a control that also
            // matched an earlier branch gets TextChanged and Text instead.
            if (monitor.ControlToMonitor is TextBox)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "TextChanged");
              this.SetValueName(monitor.ControlToMonitor, "Text");
            }

            if (monitor.ControlToMonitor is MaskedTextBox)
            {
              this.SetChangeEventToMonitor(monitor.ControlToMonitor, "TextChanged");
              this.SetValueName(monitor.ControlToMonitor, "Text");
            }
          }

          break;
        case ListChangedType.ItemDeleted:
          // Detaches the handler so a removed monitor no longer updates the changed list.
          monitor.AfterChanged -= Monitor_AfterChanged;
          break;
      }
    }

    /// <summary>
    /// Adds the monitor when its Changed flag is true and removes it otherwise, then notifies
    /// listeners. List.Remove of a monitor that is not in the list simply returns false.
    /// </summary>
    private void Monitor_AfterChanged(object sender, ChangeEventMonitorEventArgs e)
    {
      ChangeEventMonitor monitor = e.Monitor;
      if (monitor != null)
      {
        if (monitor.Changed)
        {
          _ChangedControls.Add(monitor);
        }
        else
        {
          _ChangedControls.Remove(monitor);
        }

        this.OnAfterChangeCountChanged();
      }
    }
    #endregion

    #region IExtenderProvider-Member
    /// <summary>
    /// Every Control receives the extended properties; any other object, and null, returns false.
    /// </summary>
    public bool CanExtend(object extendee)
    {
      if (extendee is Control)
      {
        return true;
      }

      return false;
    }
    #endregion

    #region Ereignisauslöser
    /// <summary>
    /// Raised with EventArgs.Empty, so listeners read ChangedControls to learn the current count.
    /// </summary>
    protected virtual void OnAfterChangeCountChanged()
    {
      if (AfterChangeCountChanged != null)
      {
        AfterChangeCountChanged(this, EventArgs.Empty);
      }
    }
    #endregion
  }
}

/*
 * A Panel that shows the system highlight color while its assigned ChangeMonitorProvider lists any
 * changed control, and becomes fully transparent otherwise. Assigning Provider moves the
 * AfterChangeCountChanged subscription from the old provider to the new one. BackColor and Padding
 * are hidden from the designer and from code serialization, so the provider-driven color and the
 * constructor's padding are not written into form code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.ChangeMonitoring
{
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(Panel))]
  public class ChangeMonitorContainer : Panel
  {
    #region Felder
    private ChangeMonitorProvider _Provider;
    #endregion

    #region Konstruktoren
    public ChangeMonitorContainer()
      : base()
    {
      //Wichtig, sonst knallt es, da das steuerelement nicht transparent ist.
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      // Goes through base, which skips the OnResize call made by this class's own Padding setter.
      base.Padding = new Padding(2);

      this.Margin = new Padding(3);
    }
    #endregion

    #region Eigenschaften
    public ChangeMonitorProvider Provider
    {
      get
      {
        return _Provider;
      }
      set
      {
        // Assigning the same provider again does nothing, so the handler is never subscribed
        // twice; assigning null only detaches the old provider.
        if (value != _Provider)
        {
          if (_Provider != null)
          {
            _Provider.AfterChangeCountChanged -= Provider_AfterChangeCountChanged;
          }

          _Provider = value;

          if (_Provider != null)
          {
            _Provider.AfterChangeCountChanged += Provider_AfterChangeCountChanged;
          }
        }
      }
    }
    #endregion

    private void Provider_AfterChangeCountChanged(object sender, System.EventArgs e)
    {
      // Alpha 0 makes the panel fully transparent when nothing is marked changed. ChangedControls
      // builds a new list on each read, so this reads only its count.
      this.BackColor = (_Provider.ChangedControls.Count > 0) ? SystemColors.Highlight : Color.FromArgb(0, 0, 0, 0);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Padding Padding
    {
      get
      {
        return base.Padding;
      }
      set
      {
        base.Padding = value;
        // Raises Resize so that size-dependent handlers and drawing react to the new padding.
        this.OnResize(EventArgs.Empty);
      }
    }
  }
}

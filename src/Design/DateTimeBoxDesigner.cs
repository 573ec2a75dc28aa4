/*
 * Designer for DateTimeBox that resizes it horizontally only and gives it a text-box height when
 * it is first dropped. It replaces the control's Text property with the designer's own Text,
 * ResetText and ShouldSerializeText members. It also adds a baseline snap line so the box lines up
 * with text in neighbouring controls.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using Basis.Windows.Forms.Utilities;
using System.ComponentModel;
using System.Windows.Forms.Design.Behavior;

namespace Basis.Windows.Forms.Design
{
	class DateTimeBoxDesigner : ControlDesigner
	{
    /// <summary>
    /// AutoResizeHandles lets the designer show only the grab handles that SelectionRules allows.
    /// </summary>
    public DateTimeBoxDesigner()
    {
      AutoResizeHandles = true;
    }

    /// <summary>
    /// A new DateTimeBox starts with empty text and the height of a default TextBox. The text is
    /// cleared only when Text is a writable, browsable string property.
    /// </summary>
    public override void InitializeNewComponent(IDictionary defaultValues) 
    {
      base.InitializeNewComponent(defaultValues);

      PropertyDescriptor textProp = TypeDescriptor.GetProperties(Component)["Text"];
      if ((textProp != null) && (textProp.PropertyType == typeof(string)) && !textProp.IsReadOnly && textProp.IsBrowsable)
      {
        textProp.SetValue(Component, "");
      }

      // Any control other than a DateTimeBox keeps its height.
      if (this.Control == null || !(this.Control is DateTimeBox))
        return;

      this.Control.Height = new TextBox().Height;
    }

    protected override void PreFilterProperties(System.Collections.IDictionary properties)
    {
      base.PreFilterProperties(properties);

      // Each name listed is swapped for a descriptor on DateTimeBoxDesigner. Design-time reads and
      // writes of Text then go through the private Text property below, and the empty attribute
      // array adds no attributes.
      string[] shadowProps = new string[] { "Text"};

      Attribute[] empty = new Attribute[0];

      for (int i = 0; i < shadowProps.Length; i++) 
      {
        PropertyDescriptor prop = (PropertyDescriptor)properties[shadowProps[i]];
        if (prop != null)
        {
          properties[shadowProps[i]] = TypeDescriptor.CreateProperty(typeof(DateTimeBoxDesigner), prop, empty);
        }
      }
    }

    /// <summary>
    /// OR-ing in AllSizeable and then clearing Top and Bottom leaves only the left and right grips.
    /// </summary>
    public override SelectionRules SelectionRules
    {
      get
      {
        SelectionRules rules = base.SelectionRules;

        // allow only horizontal stretching
        rules = (rules | SelectionRules.AllSizeable) & ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);

        return rules;
      }
    }

    /// <summary>
    /// The baseline is the control's top-left text baseline shifted down by the host's top padding
    /// plus one pixel. For example, a baseline of 12 with Padding.Top 3 gives a snap line at 16.
    /// </summary>
    public override System.Collections.IList SnapLines
    {
      get
      {
        ArrayList snapLines = base.SnapLines as ArrayList;

        EmbedControlHost host = this.Control as EmbedControlHost;

        int textBaseline = DesignerUtils.GetTextBaseline(this.Control, System.Drawing.ContentAlignment.TopLeft);
        
        textBaseline += host.Padding.Top + 1;
        if (snapLines != null)
        {
          snapLines.Add(new SnapLine(SnapLineType.Baseline, textBaseline,	SnapLinePriority.Medium));
        }

        return snapLines;
      }
    }

    private string Text 
    {
      get
      {
        return Control.Text;
      }
      set
      {
        Control.Text = value;
      }
    }

    private void ResetText()
    {
      Control.Text = "";
    }

    /// <summary>
    /// Serialization is decided by the Text descriptor of the DateTimeBox type.
    /// </summary>
    private bool ShouldSerializeText() 
    {
      return TypeDescriptor.GetProperties(typeof(DateTimeBox))["Text"].ShouldSerializeValue(Component);
    }
	}
}

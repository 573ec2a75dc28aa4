/*
 * Models a numeric input element read from a NumericBox node. Its text comes from a Text attribute
 * or a Text child element, and its grid cell is styled as Double.
 */
using System;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.XamlBrowser
{
  internal class XamlNumericBox : XamlUIElement
  {
    private readonly string _Text;
    private const string XML_TEXT = "Text";

    public XamlNumericBox(XmlNode node) : base(node)
    {
      foreach (XmlNode attribute in node.Attributes)
      {
        switch (attribute.Name)
        {
          case XML_TEXT:
            _Text = attribute.Value;
            break;
        }
      }
      // A child element named Text gives the text as well.
      foreach (XmlNode childNode in node.ChildNodes)
      {
        // Children are read after the attributes, so a Text child overrides a Text attribute. With
        // several Text children, the last one wins.
        if (childNode.Name == XML_TEXT)
        {
          _Text = childNode.InnerText;
        }
      }
    }

    public string Text
    {
      get { return _Text; }
    }

    internal override void UpdateControlStyle(UltraGridCell cell)
    {
      base.UpdateControlStyle(cell);
      // This is assigned after the base call, so it replaces any Style the base sets.
      cell.Style = ColumnStyle.Double;
    }

    internal override bool IsInputElement
    {
      get
      {
        return true;
      }
    }
  }
}

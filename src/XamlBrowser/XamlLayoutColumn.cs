/*
 * Describes one grid column read from a ColumnDefinition element: its index, its name (which
 * defaults to the index as text) and a width whose unit is Pixel or Star. The XML constructor
 * first checks the element name. It then applies the Width and Name attributes in the order they
 * appear and ignores any other attribute.
 */
using System;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.XamlBrowser
{
  internal class XamlLayoutColumn
  {
    private const string XML_COLUMNDEFINITION = "ColumnDefinition";
    private const string XML_WIDTH = "Width";
    private const string XML_NAME = "Name";

    /// <summary>
    /// These are the defaults kept when there is no Width attribute or its number does not parse:
    /// 100 with unit Pixel.
    /// </summary>
    private int _Width = 100;
    private GridUnitType _UnitType = GridUnitType.Pixel;

    public XamlLayoutColumn(int index)
    {
      Index = index;
      Name  = Index.ToString();
    }

    public XamlLayoutColumn(int index, XmlNode node) : this(index)
    {
      if (node.Name != XML_COLUMNDEFINITION)
      {
        throw new ApplicationException(String.Format("Node is not a ColumnDefinition! (Name: {0})", node.Name));
      }
      
      foreach (XmlNode attribute in node.Attributes)
      {
        switch (attribute.Name)
        {
          case XML_WIDTH:
            this.ParseWidth(attribute.Value);
            break;
          case XML_NAME:
            this.Name = attribute.Value;
            break;
        }
      }
    }

    private void ParseWidth(string value)
    {
      // A trailing "*" marks a proportional width: "2*" gives Star with width 2, and "150"
      // gives Pixel with width 150.
      _UnitType = value.EndsWith("*") ? GridUnitType.Star : GridUnitType.Pixel;
      if (value.EndsWith("*"))
      {
        // A bare "*" weighs 1, as "1*".
        value = value == "*" ? "1" : value.TrimEnd('*');
      }
      int width;
      // A value that fails to parse keeps the previous width. For example, "Auto" stays 100 Pixel,
      // and "abc*" becomes 100 with unit Star, because the unit was already set.
      if (Int32.TryParse(value, out width))
      {
        _Width = width;
      }
    }

    public int Index { get; private set; }
    public string Name { get; private set; }

    public int Width
    {
      get { return _Width;}
    }

    public GridUnitType UnitType
    {
      get { return _UnitType;}
    }
  }
}

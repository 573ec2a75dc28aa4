/*
 * Describes one grid row read from a RowDefinition element: its index, its name (which defaults to
 * the index as text) and a height that starts as Auto. Cells holds the row's elements keyed by
 * column index, and the layout holder fills it while parsing the Grid.
 */
using System;
using System.Xml;

namespace Basis.Windows.Forms.XamlBrowser
{
  internal class XamlLayoutRow
  {
    private const string XML_ROWDEFINITION = "RowDefinition";
    private const string XML_HEIGHT = "Height";
    private const string XML_NAME   = "Name";
    private XamlHeight _Height;

    private readonly KeyList<XamlUIElement> _Cells = new KeyList<XamlUIElement>();

    public XamlLayoutRow(int index)
    {
      Index = index;
      Name  = Index.ToString();
      Height = new XamlHeight() { Auto = true}; 
    }

    public XamlLayoutRow(int index, XmlNode node) : this(index)
    {
      if (node.Name != XML_ROWDEFINITION)
      {
        throw new ApplicationException(String.Format("Node is not a RowDefinition! (Name: {0})", node.Name));
      }
      
      foreach (XmlNode attribute in node.Attributes)
      {
        switch (attribute.Name)
        {
          case XML_HEIGHT:
            this.ParseHeight(attribute.Value);
            break;
          case XML_NAME:
            this.Name = attribute.Value;
            break;
        }
      }
    }

    private void ParseHeight(string value)
    {
      if (value == "Auto")
      {
        // The field is changed in place. Going through the Height property would only alter a
        // returned copy of the struct.
        this._Height.Auto = true;
      }
      int height;
      // A number such as "40" sets Value and so clears Auto. A value such as "2*" parses neither
      // way and leaves the height Auto.
      if (Int32.TryParse(value, out height))
      {
        _Height.Value = height;
      }
    }

    public int Index { get; private set; }
    public string Name { get; private set; }

    public XamlHeight Height
    {
      get { return _Height;}
      private set { _Height = value; }
    }

    public KeyList<XamlUIElement> Cells
    {
      get { return _Cells; }
    }
  }
}

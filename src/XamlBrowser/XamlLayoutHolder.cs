/*
 * Builds the layout model from the agent's XAML document, parsing styles first and then the single
 * Grid. Styles come from the merged dictionaries named under Window.Resources: the agent resolves
 * each Source into a document, and every keyed Style element in it is stored by key. The Grid's
 * children are read in document order. Column and row definitions fill Columns and Rows, keyed by
 * position. TextBlock, TextBox and NumericBox nodes are placed into the cells of their row, named
 * elements are also indexed by name, and any other child node is skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Basis.Windows.Forms.XamlBrowser
{
  internal class XamlLayoutHolder
  {
    private readonly XamlDataAgent _Agent;

    private const string XML_COLUMNDEFINITIONS = "Grid.ColumnDefinitions";
    private const string XML_ROWDEFINITIONS    = "Grid.RowDefinitions";
    private const string XML_TEXTBLOCK         = "TextBlock";
    private const string XML_TEXTBOX           = "TextBox";
    private const string XML_NUMERICBOX        = "NumericBox";

    private readonly KeyList<XamlLayoutColumn> _Columns = new KeyList<XamlLayoutColumn>();
    private readonly KeyList<XamlLayoutRow> _Rows = new KeyList<XamlLayoutRow>();
    private readonly Dictionary<string, XamlUIElement> _UIElementsByName = new Dictionary<string, XamlUIElement>();
    private readonly Dictionary<string, XamlStyle> _Styles = new Dictionary<string, XamlStyle>();

    public XamlLayoutHolder(XamlDataAgent agent)
    {
      _Agent = agent;
      Parse(_Agent.XamlDocument);
    }

    private void ParseStyles(XmlNodeList styleNodes)
    {
      if (styleNodes.Count > 1)
      {
        throw new ApplicationException("Multiple Elements with Tag <Window.Resources> found!");
      }
      if (styleNodes.Count == 0)
      {
        return;
      }
      // Enumerating the node walks its direct children. Only ResourceDictionary children
      // contribute style files.
      foreach (XmlNode node in styleNodes.Item(0))
      {
        if (node.Name == "ResourceDictionary")
        {
          this.ParseStyles(GetResourceFilenames(node));
        }
      }
    }

    private void ParseStyles(IEnumerable<string> filenames)
    {
      if (filenames == null)
      {
        return;
      }
      foreach (var filename in filenames)
      {
        // A null document from the agent skips that file without error.
        var document = _Agent.ResolveStyleResource(filename);
        if (document != null)
        {
          foreach (XmlElement element in document.GetElementsByTagName("Style"))
          {
            var style = new XamlStyle(element);
            // Styles without a key are dropped. Dictionary.Add throws when a key is already
            // present, including a key loaded from an earlier file.
            if (!String.IsNullOrEmpty(style.Key))
            {
              _Styles.Add(style.Key, style);
            }
          }
        }
      }
    }

    private static string[] GetResourceFilenames(XmlNode resourceNode)
    {
      if (!resourceNode.HasChildNodes)
      {
        // A null result is handled by the ParseStyles overload that takes filenames, which then
        // loads nothing.
        return null;
      }
      var returnValue = new List<string>();
      foreach (XmlNode childNode in resourceNode.ChildNodes)
      {
        if (childNode.Name == "ResourceDictionary.MergedDictionaries")
        {
          foreach (XmlNode node in childNode.ChildNodes)
          {
            returnValue.Add(node.Attributes["Source"].Value);
          }
        }
      }
      return returnValue.ToArray();
    }

    private void ParseLayout(XmlNodeList gridNodes)
    {
      if (gridNodes.Count > 1)
      {
        throw new ApplicationException("Multiple Elements with Tag <Grid> found!");
      }
      else if (gridNodes.Count == 0)
      {
        throw new ApplicationException("No Grid-Definition found!");
      }

      // Elements are checked against the rows and columns defined so far. Grid.RowDefinitions and
      // Grid.ColumnDefinitions must therefore come before the elements, or even a valid index
      // throws.
      foreach (XmlNode node in gridNodes.Item(0).ChildNodes)
      {
        switch (node.Name)
        {
          case XML_COLUMNDEFINITIONS:
            ParseColumns(node.ChildNodes);
            break;
          case XML_ROWDEFINITIONS:
            ParseRows(node.ChildNodes);
            break;
          case XML_TEXTBLOCK:
          case XML_TEXTBOX:
          case XML_NUMERICBOX:
            var element = UIElementFactory(node);
            if (element == null)
            {
              throw new ApplicationException(String.Format("Can't identify type of element! ({0})", node.Name));
            }
            // With three RowDefinitions, RowIndex 0 to 2 is accepted and 3 throws.
            if (element.RowIndex >= Rows.Count)
            {
              throw new ApplicationException("Rowindex invalid!");
            }
            // The last spanned column must lie within the defined columns. Example: ColumnIndex 1
            // with ColumnSpan 3 ends at column 3, which needs Columns.Count of at least 4.
            if (element.ColumnIndex + (element.ColumnSpan - 1) >= Columns.Count)
            {
              throw new ApplicationException("Columnindex invalid!");
            }
            //Erstmal in die Zelle schreiben
            _Rows[element.RowIndex].Cells.Add(element.ColumnIndex, element);
            if (element.ColumnSpan > 1)
            {
              //für den ColumnSpan müssen noch die weiteren Zellen eingetragen werden (weil das Xaml-Format die
              // Breite einfach nur in eine Spanne aufteilt
              for (int i = 1; i < element.ColumnSpan;i++ )
              {
                _Rows[element.RowIndex].Cells.Add(element.ColumnIndex+i, new XamlSpanSpaceHolder(node));
              }
            }
            if (!String.IsNullOrEmpty(element.Name))
            {
              // Only named elements are indexed, and placeholders never are. A second element with
              // the same Name makes Dictionary.Add throw.
              _UIElementsByName.Add(element.Name, element);
            }
            break;
        }
      }
    }

    private void Parse(XmlDocument document)
    {
      // GetElementsByTagName searches the whole document, so a nested Grid also counts toward the
      // limit of one Grid. A missing Grid throws only after the styles have been loaded.
      ParseStyles(document.GetElementsByTagName("Window.Resources"));
      ParseLayout(document.GetElementsByTagName("Grid"));
    }

    private void ParseColumns(XmlNodeList nodes)
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        // Each key equals the child's position, so the i-th definition matches ColumnIndex i.
        // Every child must be a ColumnDefinition: anything else, including an XML comment, makes
        // the constructor throw.
        _Columns.Add(i, new XamlLayoutColumn(i, nodes[i]));
      }
    }

    private void ParseRows(XmlNodeList nodes)
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        // The same positional rule as for columns applies. A child that is not a RowDefinition
        // throws in the row constructor.
        _Rows.Add(i, new XamlLayoutRow(i, nodes[i]));
      }
    }

    private static XamlUIElement UIElementFactory(XmlNode node)
    {
      switch (node.Name)
      {
        case XML_TEXTBLOCK:
          return new XamlTextBlock(node);
        case XML_TEXTBOX:
          return new XamlTextBox(node);
        case XML_NUMERICBOX:
          return new XamlNumericBox(node);
        default:
          return null;
      }
    }

    /// <summary>
    /// These properties return the live collections held by this instance, not snapshots.
    /// </summary>
    public Dictionary<string, XamlUIElement> UIElementsByName
    {
      get { return _UIElementsByName; }
    }

    public Dictionary<string, XamlStyle> Styles
    {
      get { return _Styles; }
    }

    public KeyList<XamlLayoutColumn> Columns
    {
      get { return _Columns; }
    }

    public KeyList<XamlLayoutRow> Rows
    {
      get { return _Rows; }
    }
  }
}

/*
 * Fills cells covered by another element's ColumnSpan; its own span is set to zero.
 */
using System.Xml;

namespace Basis.Windows.Forms.XamlBrowser
{
  class XamlSpanSpaceHolder : XamlUIElement
  {
    public XamlSpanSpaceHolder(XmlNode node) : base(node)
    {
      this.ColumnSpan = 0;
    }
  }
}

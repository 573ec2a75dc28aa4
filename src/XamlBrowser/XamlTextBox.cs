using System.Xml;

namespace Basis.Windows.Forms.XamlBrowser {
	/// <summary>
	/// Input cell element; IsInputElement reports true for it.
	/// </summary>
	internal class XamlTextBox : XamlUIElement {

		#region Consts

		private const string XML_TEXT = "Text";

		#endregion

		#region Fields

		private readonly string _Text;

		#endregion

		#region Constructors

		public XamlTextBox(XmlNode node)
			: base(node) {
			// The Text attribute or a child element named Text gives the text. Without either, Text
			// stays null.
			foreach (XmlNode attribute in node.Attributes) {
				if (attribute.Name == XML_TEXT)
					_Text = attribute.Value;
			}
			foreach (XmlNode childNode in node.ChildNodes) {
				if (childNode.Name == XML_TEXT)
					_Text = childNode.InnerText;
			}
		}

		#endregion

		#region Properties

		public string Text {
			get { return _Text; }
		}

		internal override bool IsInputElement {
			get {
				return true;
			}
		}
		#endregion
	}
}

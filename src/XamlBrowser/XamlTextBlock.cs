/*
 * Represents a XAML text block whose text and wrapping mode shape how its grid cell is shown.
 */
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.XamlBrowser {
	internal class XamlTextBlock : XamlUIElement {

		#region Consts
		private const string XML_TEXT = "#text";
		private const string XML_WRAPMODE = "TextWrapping";

		#endregion

		#region Fields
		private readonly string _DisplayText;
		private readonly bool _WordBrake;

		#endregion

		#region Constructors

		/// <summary>
		/// The text comes from the node's text children. If there are several, the last one wins.
		/// Wrapping is on only for TextWrapping exactly "Wrap".
		/// </summary>
		public XamlTextBlock(XmlNode node)
			: base(node) {
			foreach (XmlNode subNode in node.ChildNodes) {
				if (subNode.Name == XML_TEXT)
					_DisplayText = subNode.Value;
			}
			foreach (XmlNode attribute in node.Attributes) {
				if (attribute.Name == XML_WRAPMODE)
					_WordBrake = attribute.Value == "Wrap";
			}
		}

		#endregion

		#region Properties
		public string DisplayText {
			get { return _DisplayText; }
		}

		public bool WordBrake {
			get { return _WordBrake; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Runs the base styling first. Wrapping switches multiline on for the cell's whole column,
		/// not just this cell.
		/// </summary>
		internal override void UpdateControlStyle(UltraGridCell cell) {
			base.UpdateControlStyle(cell);
			if (WordBrake)
				cell.Column.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
		}
		#endregion
	}
}

/*
 * Base for XAML elements placed in a grid. The constructor reads the shared layout attributes:
 * row, column, column span, name, tag and style key. Subclasses then read their own content from
 * the same node. Subclasses can override IsInputElement to mark input fields and
 * UpdateControlStyle to style the grid cell they occupy.
 */
using System;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.XamlBrowser {
	public abstract class XamlUIElement {

		#region Consts

		private const string XML_GRIDROW = "Grid.Row";
		private const string XML_GRIDCOLUMN = "Grid.Column";
		private const string XML_GRIDCOLUMNSPAN = "Grid.ColumnSpan";
		private const string XML_NAME = "Name";
		private const string XML_TAG = "Tag";
		private const string XML_STYLE = "Style";

		#endregion

		#region Consturctors

		protected XamlUIElement(XmlNode node) {

			// Set before the attribute loop so an element with no Grid.ColumnSpan spans one
			// column. Row and column default to 0.
			ColumnSpan = 1;

			foreach (XmlNode attribute in node.Attributes) {

				switch (attribute.Name) {

					case XML_GRIDROW:
						RowIndex = ParseInt(attribute.Value);
						break;

					case XML_GRIDCOLUMN:
						ColumnIndex = ParseInt(attribute.Value);
						break;

					case XML_GRIDCOLUMNSPAN:
						ColumnSpan = ParseInt(attribute.Value);
						break;

					case XML_NAME:
						Name = attribute.Value;
						break;

					case XML_TAG:
						Tag = attribute.Value;
						break;

					case XML_STYLE:
						// A reference such as "{StaticResource Header}" loses its braces and is
						// split on spaces, so the second word, Header, becomes StyleKey. A single
						// word leaves StyleKey null.
						var styleData = attribute.Value.Trim(new char[] { '{', '}' }).Split(' ');
						if (styleData.Length > 1)
							StyleKey = styleData[1];
						break;
				}
			}

			// Every element ends up with a name. Unnamed ones get a new GUID string, so their
			// names differ on each parse.
			if (String.IsNullOrEmpty(Name))
				Name = Guid.NewGuid().ToString();
		}
		#endregion

		#region Properties

		public int ColumnIndex { get; protected set; }

		public int ColumnSpan { get; protected set; }

		public string Name { get; protected set; }

		public int RowIndex { get; protected set; }

		public string Tag { get; protected set; }

		public string StyleKey { get; protected set; }

		#endregion

		#region Methods

		/// <summary>
		/// Used for the grid attributes. Text that is not an integer stops construction with an
		/// ApplicationException.
		/// </summary>
		protected static int ParseInt(string value) {
			int result;

			if (!Int32.TryParse(value, out result))
				throw new ApplicationException("Value is not parsable to int!");

			return result;
		}

		internal virtual bool IsInputElement {

			get {
				return false;
			}
		}

		/// <summary>
		/// Empty by default. Overrides call it before adding their own cell styling.
		/// </summary>
		internal virtual void UpdateControlStyle(UltraGridCell cell) {
			
		}

		#endregion
	}
}

/*
 * Reads a XAML style element into nullable formatting settings and applies them to a grid cell's
 * appearance. The constructor parses the node straight away. A style takes its x:Key attribute as
 * Key, and each Setter child sets one property from its Property and Value attributes. UpdateCell
 * then copies only the settings that were given. Text alignment is the exception: it starts as
 * Left and is always applied.
 */
using System;
using System.Drawing;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.XamlBrowser {
	public class XamlStyle {

		#region Constructors

		public XamlStyle(XmlNode node) {
			TextAlignment = XamlTextAlignment.Left;
			Parse(node);
		}

		#endregion

		#region Properties

		public Color? Background { get; set; }
		public bool? Bold { get; set; }
		public int? FontSize { get; set; }
		public Color? Foreground { get; set; }
		public bool? Italic { get; set; }
		public string Key { get; set; }
		public bool? Strikethrough { get; set; }
		public XamlTextAlignment TextAlignment { get; set; }
		public bool? Underline { get; set; }

		#endregion

		#region Methods

		private static Infragistics.Win.HAlign ConvertAlignment(XamlTextAlignment alignment) {

			switch (alignment) {
				case XamlTextAlignment.Center:
					return Infragistics.Win.HAlign.Center;
				case XamlTextAlignment.Justify:
					return Infragistics.Win.HAlign.Center;
				case XamlTextAlignment.Right:
					return Infragistics.Win.HAlign.Right;
				case XamlTextAlignment.Left:
					return Infragistics.Win.HAlign.Left;
				default:
					return Infragistics.Win.HAlign.Default;
			}
		}

		/// <summary>
		/// Values starting with "#" are read as HTML hex colors. Anything else is looked up as a
		/// known color name.
		/// </summary>
		private static Color ConvertColor(string value) {

			if (!value.StartsWith("#")) {

				return Color.FromName(value);
			} else {

				return ColorTranslator.FromHtml(value);
			}
		}

		/// <summary>
		/// Only children named Setter count. Each one must carry both a Property and a Value
		/// attribute. Unknown property names are ignored.
		/// </summary>
		private void Parse(XmlNode node) {

			foreach (XmlAttribute attribute in node.Attributes) {

				if (attribute.Name == "x:Key")
					Key = attribute.Value;
			}

			foreach (XmlNode childNode in node.ChildNodes) {

				if (childNode.Name != "Setter")
					continue;

				string propertyName = childNode.Attributes["Property"].Value;
				string value = childNode.Attributes["Value"].Value;

				switch (propertyName) {
					case "Background":
						Background = ConvertColor(value);
						break;
					case "Foreground":
						Foreground = ConvertColor(value);
						break;
					case "TextAlignment":
						// Enum.Parse is case-sensitive here, and an unknown alignment name throws.
						TextAlignment = (XamlTextAlignment) Enum.Parse(typeof(XamlTextAlignment), value);
						break;
					case "FontSize":
						// The value must parse as a 16-bit integer. Text that is not numeric, or a
						// value above 32767, throws.
						FontSize = Convert.ToInt16(value);
						break;
					case "FontWeight":
						// Any weight other than "bold", for example "SemiBold", sets Bold to false
						// rather than leaving it unset.
						Bold = value.ToLower() == "bold";
						break;
					case "TextDecorations":
						// One decoration value sets both flags, so "Underline" also forces
						// strikethrough off.
						Underline = value.ToLower() == "underline";
						Strikethrough = value.ToLower() == "strikethrough";
						break;
					case "FontStyle":
						Italic = value.ToLower() == "italic";
						break;
				}
			}
		}

		/// <summary>
		/// A null setting leaves the cell's existing appearance value untouched.
		/// </summary>
		internal void UpdateCell(UltraGridCell gridCell) {

			if (Background != null)
				gridCell.Appearance.BackColor = Background.Value;

			if (Foreground != null)
				gridCell.Appearance.ForeColor = Foreground.Value;

			if (FontSize != null)
				gridCell.Appearance.FontData.SizeInPoints = FontSize.Value;

			if (Underline != null)
				gridCell.Appearance.FontData.Underline = Underline.Value ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;

			if (Bold != null)
				gridCell.Appearance.FontData.Bold = Bold.Value ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;

			if (Italic != null)
				gridCell.Appearance.FontData.Italic = Italic.Value ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;

			if (Strikethrough != null)
				gridCell.Appearance.FontData.Strikeout = Strikethrough.Value ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;

			gridCell.Appearance.TextHAlign = ConvertAlignment(this.TextAlignment);
		}

		#endregion

	}
}

using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Basis.Windows.Forms.Browser
{
	/// <summary>
	/// Hides only the grand-total summary footer and the separator right after it. Footers of group
	/// rows stay visible.
	/// </summary>
	internal class GrandTotalSummaryRemoveUIFilter : IUIElementCreationFilter
	{
		#region IUIElementCreationFilter Members

		public void AfterCreateChildElements(UIElement parent)
		{
			// Summary footers and their separators are siblings under this element, so the
			// separator is found by position.
			if (parent is RowColRegionIntersectionUIElement)
			{
				// The loop walks a copy, since elements are removed from the collection itself.
				foreach (UIElement element in new List<UIElement>(parent.ChildElements))
				{
					SummaryFooterUIElement summaryFooterUIElement = element as SummaryFooterUIElement;

					if (summaryFooterUIElement != null)
					{
						// A footer's context is the rows it summarizes. Only the top-level
						// collection has no ParentRow.
						RowsCollection rows = summaryFooterUIElement.GetContext() as RowsCollection;

						// IF  is the grand total (ParentRow is null)
						if (rows.ParentRow == null)
						{
							// Retrive the index of the row             
							int index = parent.ChildElements.IndexOf(element);

							// Try to retrive the next element  
							SpecialRowSeparatorUIElement separator = index + 1 < parent.ChildElements.Count
								? parent.ChildElements[index + 1] as SpecialRowSeparatorUIElement
								: null;

							if (separator != null)
							{
								parent.ChildElements.Remove(separator);

							}

							parent.ChildElements.Remove(element);

						}
					}
				}
			}
		}

		public bool BeforeCreateChildElements(UIElement parent)
		{
			// Returning false lets the grid build children normally so they can be trimmed
			// afterwards.
			return false;
		}

		#endregion IUIElementCreationFilter Members

	}

}

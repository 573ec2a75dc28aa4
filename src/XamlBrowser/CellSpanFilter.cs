/*
 * Infragistics UltraGrid creation filter that makes cells span columns according to a
 * XamlLayoutHolder. Before a CellUIElement builds its children, the filter finds the XamlUIElement
 * at the same row and column index. It widens the element over the cells that the element spans.
 * It empties cells whose span is 0. The holder is indexed with the grid's own row and column
 * indices, so its layout must match the grid's shape.
 */
#region Using Directives

using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


#endregion

namespace Basis.Windows.Forms.XamlBrowser
{
    internal class CellSpanFilter : IUIElementCreationFilter
    {
        #region Private Fields


        /// <summary>
        /// Per-cell span data, read by grid row index and then by grid column index.
        /// </summary>
        private readonly XamlLayoutHolder _LayoutHolder;


        #endregion
        
        #region Constructor


        public CellSpanFilter(XamlLayoutHolder layoutHolder)
        {
            _LayoutHolder = layoutHolder;
        }


        #endregion
        
        #region Public Methods


        /// <summary>
        /// No work is needed once children exist, because every adjustment happens before creation.
        /// </summary>
        public void AfterCreateChildElements(UIElement parent)
        {
        }

        public bool BeforeCreateChildElements(UIElement parent)
        {
            if(parent is CellUIElement)
            {
                CellUIElement element = (CellUIElement) parent;
                UltraGridCell cell = (UltraGridCell) element.GetContext(typeof (UltraGridCell));

                XamlUIElement xamlElement = _LayoutHolder.Rows[cell.Row.Index].Cells[cell.Column.Index];

                // A null entry means this cell has no layout, so the grid builds it normally.
                if(xamlElement == null)
                {
                    return false;
                }

                if(xamlElement.ColumnSpan > 1)
                {
                    int width = cell.Width;

                    // Example: a span of 3 at column 2 adds the widths of columns 3 and 4 to the
                    // cell's own width.
                    for (int i = 1; i < xamlElement.ColumnSpan; i++)
                    {
                        width += cell.Row.Cells[cell.Column.Index + i].Width;
                    }

                    // Keeps the position and height and sets the width to the summed width minus
                    // 2.
                    element.Rect = new Rectangle(element.Rect.X, element.Rect.Y, width - 2, element.Rect.Height);

                    // Returning false lets the cell create its child elements (text, editor) in the
                    // widened rectangle.
                    return false;
                }

                // A span of 0 marks a cell covered by a spanning neighbour. Its rectangle shrinks
                // to nothing, and returning true tells the grid the children are handled, so the
                // grid creates none.
                if (xamlElement.ColumnSpan == 0)
                {
                    element.Rect = new Rectangle(element.Rect.X, element.Rect.Y, 0, 0);
                    return true;
                }
            }

            return false;
        }


        #endregion
    }
}

/*
 * Arranges the visible children in a grid of equal cells, each as large as the widest and the
 * tallest child measured without limits, and fills the rows left to right. OnMeasure and
 * LayoutChildren both rebuild the grid through GetLayoutData for the width they are given, so the
 * requested size and the placement agree for the same width. Hidden children get no cell and take
 * no slot in the count of columns.
 */
using System;
using Xamarin.Forms;

namespace DeckShelf.Layout
{
    /// <summary>
    /// Places its visible children left to right in cells as large as the largest child, and wraps
    /// them into as many rows as the width needs.
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            LayoutData layoutData = GetLayoutData(widthConstraint);
            return new SizeRequest(new Size(layoutData.CellSize.Width * layoutData.Columns,
                                            layoutData.CellSize.Height * layoutData.Rows));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            LayoutData layoutData = GetLayoutData(width);
            int column = 0;
            double xChild = x;
            double yChild = y;

            foreach (View child in Children)
            {
                if (!child.IsVisible)
                    continue;

                LayoutChildIntoBoundingRegion(child, new Rectangle(new Point(xChild, yChild), layoutData.CellSize));

                // Once the last column of a row is filled, the next cell starts back at x, one
                // cell height lower.
                if (++column == layoutData.Columns)
                {
                    column = 0;
                    xChild = x;
                    yChild += layoutData.CellSize.Height;
                }
                else
                {
                    xChild += layoutData.CellSize.Width;
                }
            }
        }

        LayoutData GetLayoutData(double width)
        {
            int visibleChildCount = 0;
            double cellWidth = 0;
            double cellHeight = 0;

            foreach (View child in Children)
            {
                if (!child.IsVisible)
                    continue;

                visibleChildCount++;
                // Children are measured with no limits, so the cell takes their natural size
                // whatever width the layout has.
                SizeRequest request = child.Measure(double.PositiveInfinity, double.PositiveInfinity);
                cellWidth = Math.Max(cellWidth, request.Request.Width);
                cellHeight = Math.Max(cellHeight, request.Request.Height);
            }

            if (visibleChildCount == 0)
                return new LayoutData(0, new Size(), 0, 0);

            // Without a finite width, or with children of no width, every child goes in one row.
            int columns = double.IsPositiveInfinity(width) || cellWidth <= 0
                ? visibleChildCount
                : Math.Min(visibleChildCount, Math.Max(1, (int)(width / cellWidth)));
            // Rounds up, so a partly filled last row still counts: with 5 children 100 wide in a
            // width of 250, columns is min(5, max(1, 2)) = 2 and rows is (5 + 2 - 1) / 2 = 3.
            int rows = (visibleChildCount + columns - 1) / columns;

            return new LayoutData(visibleChildCount, new Size(cellWidth, cellHeight), rows, columns);
        }
    }
}

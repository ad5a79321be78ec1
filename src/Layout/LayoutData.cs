/*
 * Bundles a grid layout result, read-only from outside: the visible child count, the cell size,
 * and the row and column counts.
 */
using Xamarin.Forms;

namespace DeckShelf.Layout
{
    internal struct LayoutData
    {
        public int VisibleChildCount { get; private set; }
        public Size CellSize { get; private set; }
        public int Rows { get; private set; }
        public int Columns { get; private set; }

        public LayoutData(int visibleChildCount, Size cellSize, int rows, int columns)
        {
            // Assigning default first lets the auto-property setters run inside the struct
            // constructor.
            this = default(LayoutData);
            this.VisibleChildCount = visibleChildCount;
            this.CellSize = cellSize;
            this.Rows = rows;
            this.Columns = columns;
        }
    }
}

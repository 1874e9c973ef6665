/*
 * Holds per-row column counts for a grid, either given directly or derived by filling rows of a
 * fixed width, with the remainder placed in the last row.
 */
namespace BB.Features.Rewards.UIControls.GridLayout
{
    public class GridTemplate : IGridTemplate
    {
        public int RowCount { get; }
        private readonly int[] _pattern;

        public GridTemplate(int[] pattern)
        {
            _pattern = pattern;
            RowCount = pattern.Length;
        }

        public GridTemplate(int columnsCount, int elementsCount)
        {
            // Ceiling division: 3 columns and 7 elements give 3 rows, and the loop then fills the
            // pattern as 3, 3, 1.
            RowCount = elementsCount % columnsCount == 0 
                ? elementsCount / columnsCount 
                : elementsCount / columnsCount + 1;

            _pattern = new int[RowCount];
            for (int i = 1, j = 0; i <= RowCount; i++, j++)
            {
                _pattern[j] = (i == RowCount)
                    ? elementsCount - j * columnsCount
                    : columnsCount;
            }
        }
        
        public int GetColumnCount(int rowIndex) => _pattern[rowIndex];
    }
}

/*
 * Describes a grid's shape as its row count plus the column count of each row, looked up by row
 * index.
 */
namespace BB.Features.Rewards.UIControls.GridLayout
{
    public interface IGridTemplate
    {
        int RowCount { get; } 
        int GetColumnCount(int rowIndex);
    }
}

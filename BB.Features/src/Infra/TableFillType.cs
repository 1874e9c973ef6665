/*
 * Two orders for filling a table: row by row, or column by column.
 */
namespace BB.Features.Infra
{
    public enum TableFillType
    {
        LeftToRightTopToBottom,
        TopToBottomLeftToRight
    }
}

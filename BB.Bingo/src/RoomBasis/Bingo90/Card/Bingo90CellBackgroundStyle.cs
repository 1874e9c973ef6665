/*
 * Two cell background styles, numbered so that Default is the default value.
 */
namespace BB.Bingo.RoomBasis.Bingo90.Card
{
    internal enum Bingo90CellBackgroundStyle
    {
        Default = 0,
        Empty = 1
    }
}

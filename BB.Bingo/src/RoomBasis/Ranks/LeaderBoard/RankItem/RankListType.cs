/*
 * Names the collapsed and expanded rank list forms, with the implicit values 0 and 1.
 */
namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    internal enum RankListType
    {
        CollapsedList,
        ExpandedList
    }
}

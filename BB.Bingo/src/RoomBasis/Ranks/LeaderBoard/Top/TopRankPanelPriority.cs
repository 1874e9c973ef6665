/*
 * Priority values for top panel items; Cheat holds int.MaxValue, which is above every other
 * member.
 */
namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top
{
    public enum TopRankPanelPriority
    {
        TopRankPlaceItem = 0,
        PromoBadgeItem = 1,
        RoomModuleItem = 2,
        MinigameStartButton = 3,
        Cheat = int.MaxValue
    }
}

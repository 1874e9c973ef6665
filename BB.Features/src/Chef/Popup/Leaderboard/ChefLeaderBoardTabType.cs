/*
 * Leaderboard tabs; Unknown is zero, so it is the default value.
 */
namespace BB.Features.Chef.Popup.Leaderboard
{
    public enum ChefLeaderBoardTabType
    {
        Unknown,
        Global,
        Friends,
        ChefClass
    }
}

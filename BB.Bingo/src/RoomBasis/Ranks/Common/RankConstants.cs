/*
 * Number of top leaderboard places that get their own item views.
 */
namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RankConstants
    {
        public const int TopPlacesCount = 3;
    }
}

/*
 * Returns fixed built-in asset paths for the achievement badge and the rank item view.
 */
namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RanksPathResolver : IRanksPathResolver
    {
        public string ResolveBadgePath() => "builtin/bingo/bingo_game/frame_achievement_badge.object";
        public string ResolveRankItemViewPath() => "builtin/bingo/user_list/user_list_item#.object";
    }
}

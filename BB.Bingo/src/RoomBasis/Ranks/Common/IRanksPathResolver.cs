/*
 * Resolves the asset paths for the badge and the rank item view.
 */
namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal interface IRanksPathResolver
    {
        string ResolveBadgePath();

        string ResolveRankItemViewPath();
    }
}

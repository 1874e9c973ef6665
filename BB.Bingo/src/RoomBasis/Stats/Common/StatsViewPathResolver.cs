/*
 * Gives a fixed scene resource path for the merged city tooltip view that the stats views factory
 * creates.
 */
namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal sealed class StatsViewPathResolver : IStatsViewPathResolver
    {
        public string ResolveTooltipPath()
        {
            return "builtin/bingo/bingo_game/merged_city_tooltip#.object";
        }
    }
}

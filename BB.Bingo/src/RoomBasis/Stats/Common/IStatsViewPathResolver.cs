/*
 * Resolves the path of the stats tooltip view, annotated not null.
 */
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal interface IStatsViewPathResolver
    {
        [NotNull]
        string ResolveTooltipPath();
    }
}

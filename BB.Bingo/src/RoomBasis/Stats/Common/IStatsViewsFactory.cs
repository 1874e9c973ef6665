/*
 * Creates the stats view synchronously, with or without the merged city tooltip, as a non-null
 * result. It also creates a custom chest view asynchronously as a cancellable operation result.
 */
using JetBrains.Annotations;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using Core;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal interface IStatsViewsFactory
    {
        [NotNull]
        IStatsView CreateStatsView(bool withMergedCityTooltip);  
        
        [NotNull]
        Task<IOperationResult<IContentView>> CreateCustomChestViewAsync(CancellationToken token);
    }
}

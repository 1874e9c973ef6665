/*
 * Async factory for Blast views: the buy-card indicator badge holder, the start-mini-game badge
 * container and round summary item views. Item views come back as one array for the requested
 * count. The indicator result is typed IOperationResult, and the others OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Blast.RoundSummary.Views;
using BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views;
using Core;

namespace BB.Bingo.RoomModules.Blast.Common
{
    interface IBlastViewsFactory
    {
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken cancellationToken);
        Task<OperationResult<IBlastStartMiniGameContainerView>> CreateStartMiniGameBadgeAsync(CancellationToken cancellationToken);
        Task<OperationResult<IBlastSummaryItemView[]>> CreateRoundSummaryItemViewsAsync(int count, CancellationToken cancellationToken);
    }
}

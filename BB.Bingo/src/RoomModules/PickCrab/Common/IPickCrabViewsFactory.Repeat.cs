/*
 * Creates the pre-round balance widget and the buy-card indicator holder asynchronously with a
 * cancellation token. Each task yields an IOperationResult wrapper rather than the bare view, so
 * callers reach the view through that result.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.PickCrab.PreRound.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.PickCrab.Common {
    internal interface IPickCrabViewsFactory {
        Task<IOperationResult<IPickCrabPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(
            CancellationToken token
        );

        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(
            CancellationToken token
        );
    }
}

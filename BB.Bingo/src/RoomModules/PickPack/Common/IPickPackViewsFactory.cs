/*
 * Creates views asynchronously with a cancellation token. Each task yields an IOperationResult
 * wrapper around the view.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.PickPack.PreRound.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.PickPack.Common {
    internal interface IPickPackViewsFactory {

        /// <summary>
        /// Unlike the buy-card indicator, the balance widget receives its starting balance and a
        /// pack id when it is created.
        /// </summary>
        Task<IOperationResult<IPickPackPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(
            int balance,
            int packId,
            CancellationToken token
        );

        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(
            CancellationToken token
        );
    }
}

/*
 * Creates the Pvp buy-card indicator and pre-round balance widget views asynchronously; unlike the
 * other factories here, it returns the IOperationResult interface inside the task.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Pvp.PreRound.Views;
using Core;

using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pvp.Common
{
    internal interface IPvpViewsFactory
    {
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token);
        Task<IOperationResult<IPvpPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(CancellationToken token);
    }
}

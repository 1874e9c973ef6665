/*
 * Declares async creation of the PickCrab buy-card indicator holder view and the pre-round balance
 * widget view. Each is returned as an operation result and can be cancelled by token.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.PickCrab.PreRound.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal interface IPickCrabViewsFactory
    {
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token);
        
        Task<IOperationResult<IPickCrabPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(CancellationToken token);
    }
}

/*
 * Creates the dice meta widget and the buy-cards tickets indicator. The widget comes back in a
 * concrete OperationResult and the indicator in an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.DiceMeta.BffWidget.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;

namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    interface IDiceMetaViewsFactory
    {
        Task<OperationResult<IDiceMetaPreRoundWidgetView>> CreateBffWidgetViewAsync(CancellationToken token);
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardTicketsIndicatorViewAsync(CancellationToken token);
    }
}

/*
 * Creates the discount widget and tooltip views asynchronously, each wrapped in an OperationResult
 * and cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip.Views;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget.Views;
using Core;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    interface ICardDiscountViewsFactory
    {
        Task<OperationResult<IBffDiscountWidgetView>> CreateWidgetViewAsync(CancellationToken token);
        Task<OperationResult<IBffDiscountTooltipView>> CreateTooltipViewAsync(CancellationToken token);
    }
}

/*
 * Declares three cancellable async creators, for the piggy promo widget view, the widget tooltip
 * and the status tooltip, each returned wrapped in an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Piggy.Common.Views.TopPanel;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.Piggy
{
    public interface IFaceliftPiggyViewsFactory
    {
        Task<IOperationResult<IPiggyPromoWidgetView>> CreateWidgetViewAsync(CancellationToken token);
        
        Task<IOperationResult<IPiggyWidgetTooltip>> CreateWidgetTooltipAsync(CancellationToken token);
        
        Task<IOperationResult<IPiggyStatusTooltip>> CreateStatusTooltipAsync(CancellationToken token);
    }
}

/*
 * Creates the piggy views: the widget, two tooltips, the main and break popups, the instruction
 * popup, the break button and the flying credits. Each of these creators is asynchronous, takes a
 * cancellation token and wraps its view in an OperationResult, so callers check the result before
 * using the view. Info pages are the exception: they are built synchronously from a Game.
 */
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using Core;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Piggy.Common.Views
{
    public interface IPiggyViewsFactory
    {
        Task<OperationResult<IPiggyWidgetView>> CreateWidgetAsync(CancellationToken token);
        Task<OperationResult<IPiggyWidgetTooltip>> CreateWidgetTooltipAsync(CancellationToken token);
        Task<OperationResult<IPiggyStatusTooltip>> CreateStatusTooltipAsync(CancellationToken token);

        Task<OperationResult<IPiggyMainPopup>> CreateMainPopupAsync(CancellationToken token);
        Task<OperationResult<IPiggyBreakPopup>> CreateBreakPopupAsync(CancellationToken token);
        Task<OperationResult<IPiggyInstructionPopup>> CreateInstructionPopupAsync(CancellationToken token);
        Task<OperationResult<IPiggyBreakButtonView>> CreateBreakButtonAsync(CancellationToken token);

        Task<OperationResult<IPiggyFlyingRewardView>> CreateFlyingCreditsAsync(CancellationToken token);

        IPiggyInfoPagesView CreateInfoPages(Game game);
    }
}

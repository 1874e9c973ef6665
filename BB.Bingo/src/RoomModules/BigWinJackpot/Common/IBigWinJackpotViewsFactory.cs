/*
 * Async factory for the big-win jackpot views. Each method takes a cancellation token and wraps
 * its view in an OperationResult. The indicator and both badge overlays need no input. The
 * notification view takes its view model, and the info tooltip takes a mode.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BigWinJackpot.Badge.Views;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;
using Core;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    interface IBigWinJackpotViewsFactory
    {
        Task<OperationResult<IBigWinJackpotIndicatorView>> CreateIndicatorViewAsync(CancellationToken token);
        Task<OperationResult<IBigWinJackpotUnderCardsBadgeOverlayView>> CreateBadgeUnderCardsOverlayViewAsync(CancellationToken token);
        Task<OperationResult<IBigWinJackpotOverCardsBadgeOverlayView>> CreateBadgeOverCardsOverlayViewAsync(CancellationToken token);
        Task<OperationResult<IBigWinJackpotNotificationView>> CreateNotificationViewAsync(BigWinJackpotNotificationViewModel viewModel, CancellationToken token);
        Task<OperationResult<IBigWinJackpotInfoTooltip>> CreateJackpotInfoTooltipAsync(int mode, CancellationToken token);
    }
}

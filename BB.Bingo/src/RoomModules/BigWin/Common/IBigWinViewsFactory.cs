/*
 * Declares the asynchronous factory for the big-win module's views. Each method takes a
 * cancellation token and returns an OperationResult wrapping the created view, so callers check
 * the result before using the view. Most creators take no input. The wheel, win popup, buy-card
 * badge and reward animations get their model, view model, big-win type or reward up front.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BigWin.Announce;
using BB.Bingo.RoomModules.BigWin.BuyCard.Views;
using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Views;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using Core;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    interface IBigWinViewsFactory
    {
        /// <summary>
        /// Only the wheel view also receives an IViewContext alongside its model.
        /// </summary>
        Task<OperationResult<IJackpotWheelView>> CreateWheelViewAsync(JackpotWheelModel wheelModel, IViewContext viewContext, CancellationToken token);
        Task<OperationResult<IJackpotWheelWinPopup>> CreateJackpotWheelWinPopupAsync(JackpotWinPopupViewModel viewModel, CancellationToken token);
        Task<OperationResult<IJackpotWheelPreloaderView>> CreateJackpotWheelPreloaderViewAsync(CancellationToken token);
        Task<OperationResult<IBigWinCardOverlayView>> CreateCardOverlayViewAsync(CancellationToken token);
        /// <summary>
        /// The badge is requested per BigWinType and typed as a plain RemoteResourceContentView
        /// rather than a module interface.
        /// </summary>
        Task<OperationResult<RemoteResourceContentView>> CreateBuyCardBadgeViewAsync(BigWinType type, CancellationToken token);
        Task<OperationResult<IBigWinWheelModAnimView>> CreateWheelWinSummaryAnimViewAsync(RewardModel reward, CancellationToken token);
        Task<OperationResult<IBigWinPartialView>> CreateSummaryViewAsync(CancellationToken token);
        Task<OperationResult<IBigWinFlyRewardView>> CreateFlyingRewardViewAsync(RewardModel reward, CancellationToken token);
        Task<OperationResult<IBigWinSparklesView>> CreateSparklesViewAsync(CancellationToken token);
        Task<OperationResult<IBigWinAnnounceView>> CreateAnnounceViewAsync(CancellationToken token);
    }
}

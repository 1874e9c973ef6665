/*
 * Creates this feature's views asynchronously. Each view is wrapped in an OperationResult and can
 * be cancelled through a token, so callers check the result before using the view. Bingo animation
 * and fly item views vary with mode and promo flag, and summary milestone item views with type and
 * opened state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget;
using BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views;
using BB.Bingo.RoomModules.BingoProgressive.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal interface IBingoProgressiveViewsFactory
    {
        /// <summary>
        /// Its mode and promo arguments mirror those of CreateBingoAnimationFlyItemViewAsync.
        /// </summary>
        Task<OperationResult<IBingoProgressiveBingoAnimationView>> CreateBingoAnimationViewAsync(
            int mode,
            bool withPromo, 
            CancellationToken token);
        Task<OperationResult<IBingoProgressiveRoundProgressBarView>> CreateRoundProgressBarViewAsync(CancellationToken token);
        Task<OperationResult<IModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(
            int mode,
            bool withPromo,
            CancellationToken token);
        Task<OperationResult<IBingoProgressivePreRoundProgressWidgetView>> CreateProgressWidgetViewAsync(
            CancellationToken token);
        Task<OperationResult<IBingoProgressivePreRoundUpgradeWidgetView>> CreatePreRoundUpgradeWidgetViewAsync(CancellationToken token);
        Task<OperationResult<IBingoProgressiveSummaryView>> CreateBingoProgressiveSummaryViewAsync(CancellationToken token);
        Task<OperationResult<IJackpotItemView>> CreateBingoProgressiveSummaryJackpotItemViewAsync(CancellationToken token);
        /// <summary>
        /// Type and opened state decide the milestone item's appearance when it is created.
        /// </summary>
        Task<OperationResult<IMilestoneItemView>> CreateBingoProgressiveSummaryMilestoneItemViewAsync(int type, bool opened, CancellationToken token);
    }
}

/*
 * Creates every PlainTrail view asynchronously: the mini-game scene and content, the compact and
 * maximized pre-round widgets, the round feature bar, the bingo animation and its fly item, mode
 * selection, and the two round summary reward views. Each call takes a cancellation token and
 * returns an OperationResult wrapping the view, so callers inspect the result before using the
 * view.
 */
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.Bingo.RoomModules.PlainTrail.PreRoundMode.Views;
using BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views;
using BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.PlainTrail.RoundSummary.Views;

using Core;

using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.Common
{
    internal interface IPlainTrailViewsFactory
    {
        Task<OperationResult<IPlainTrailMiniGameSceneView>> CreateMiniGameSceneViewAsync(CancellationToken token);
        /// <summary>
        /// The content view is built for the affected tier model passed in.
        /// </summary>
        Task<OperationResult<IPlainTrailMiniGameContentView>> CreateMiniGameContentViewAsync(Models.PlainTrailMiniGameAffectedTierModel affectedTierModel, CancellationToken token);
        Task<OperationResult<IPlainTrailPreRoundWidgetView>> CreatePreRoundWidgetViewAsync(Models.PlainTrailPreRoundModel preRoundModel, CancellationToken token);
        /// <summary>
        /// These mode-indexed creators let the created view depend on the round mode.
        /// </summary>
        Task<OperationResult<IPlainTrailRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IPlainTrailBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IPlainTrailRoundFlyItemView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IPlainTrailModeSelectionView>> CreateModeSelectionViewAsync(CancellationToken token);
        Task<OperationResult<IPlainTrailSummaryMilestonesRewardsView>> CreateSummaryMilestonesRewardsViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IPlainTrailSummaryGrandMilestoneRewardsView>> CreateSummaryGrandMilestoneRewardsViewAsync(int modeIndex, CancellationToken token);
        /// <summary>
        /// The maximized widget is built from the same pre-round model type as the compact widget.
        /// </summary>
        Task<OperationResult<IPlainTrailPreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(Models.PlainTrailPreRoundModel preRoundModel, CancellationToken token);
    }
}

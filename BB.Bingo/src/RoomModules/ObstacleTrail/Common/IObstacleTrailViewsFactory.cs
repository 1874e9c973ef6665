/*
 * Asynchronous factory for the obstacle trail views: pre-round progress widgets, mini-game pieces
 * such as tier content, map parts, popups, inventory, tools, rewards, bingo animation and round
 * feature bar, and round-summary views. Each method takes a cancellation token and returns its
 * view inside an OperationResult, so a caller checks the result before using the view.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode.Views;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views;
using BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal interface IObstacleTrailViewsFactory
    {
        // Pre Round Progress view
        Task<OperationResult<IObstacleTrailPreRoundMaximizedProgressWidgetView>> CreatePreRoundMaximizedProgressWidgetViewAsync(
            CancellationToken token);

        Task<OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>> CreatePreRoundProgressViewAsync(
            CancellationToken token);

        Task<OperationResult<IObstacleTrailPreRoundChangeModeAnimationView>> CreatePreRoundChangeModeAnimationViewAsync(
            CancellationToken token);

        // MiniGame views
        Task<OperationResult<IObstacleTrailMiniGameView>> CreateMiniGameViewAsync(CancellationToken token);

        /// <summary>
        /// Builds the whole tier content view from the level model, the current obstacle number and
        /// progress, the completed obstacle count and the config; the progress bar component's
        /// SetupProgressBar takes a showStartOfTier flag of the same name.
        /// </summary>
        Task<OperationResult<IObstacleTrailTierContentView>> CreateTierContentViewAsync(
            ObstacleTrailLevelModel levelModel,
            int currentObstacleNumber,
            int currentObstacleProgress,
            int completedObstacleCount,
            ObstacleTrailConfig config,
            bool showStartOfTier,
            CancellationToken token);

        /// <summary>
        /// Builds a map part without an obstacle from the level model alone.
        /// </summary>
        Task<OperationResult<IObstacleTrailMapPartView>> CreateMapPartViewAsync(
            ObstacleTrailLevelModel level,
            CancellationToken token);

        /// <summary>
        /// Builds a map part that carries an obstacle view for the given tier; transitionTypes is
        /// an int array, while the created view exposes a single settable TransitionType.
        /// </summary>
        Task<OperationResult<IObstacleTrailMapPartWithObstacleView>> CreateMapPartWithObstacleViewAsync(
            int tierId,
            ObstacleTrailObstacleModel obstacle,
            int[] transitionTypes,
            CancellationToken token);

        Task<OperationResult<IObstacleTrailTutorialPopupView>> CreateTutorialPopupViewAsync(CancellationToken token);
        Task<OperationResult<IObstacleTrailUnlockTierView>> CreateUnlockTierViewAsync(int tierId, CancellationToken token);

        /// <summary>
        /// Returns all fly animation views for the dropped tools in one OperationResult, so success
        /// or failure is reported once for the whole array.
        /// </summary>
        Task<OperationResult<IModFlyAnimView[]>> CreateFlyToolViewsAsync(
            IReadOnlyList<ObstacleTrailToolModel> droppedTools,
            CancellationToken token);

        /// <summary>
        /// Takes the initial inventory as a mutable Dictionary&lt;int, int&gt;, the same type that
        /// IObstacleTrailInventoryView.SetToolsAmount accepts, along with tier id, mode index and
        /// bag count.
        /// </summary>
        Task<OperationResult<IObstacleTrailInventoryView>> CreateInventoryViewAsync(
            int tierId,
            int modeIndex,
            int bagCount,
            Dictionary<int, int> initialInventoryTools,
            CancellationToken token);

        Task<OperationResult<IObstacleTrailToolView>> CreateToolViewAsync(int toolType, CancellationToken token);
        /// <summary>
        /// The bingo animation and the round feature bar item are keyed by a mode int rather than a
        /// tier id.
        /// </summary>
        Task<OperationResult<IObstacleTrailBingoAnimationView>> CreateBingoAnimationViewAsync(int currentMode, CancellationToken token);
        Task<OperationResult<IObstacleTrailRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(CancellationToken token);
        Task<OperationResult<IModFlyAnimView>> CreateRoundFeatureBarItemViewAsync(int modeIndex, CancellationToken token);
        /// <summary>
        /// isFinalReward is optional, comes after the token and defaults to false, so callers that
        /// omit it get the non-final reward view.
        /// </summary>
        Task<OperationResult<IObstacleTrailRewardView>> CreateRewardViewAsync(
            int tierId,
            IReadOnlyList<RewardModel> rewards,
            CancellationToken token,
            bool isFinalReward = false);

        // Round Summary views
        Task<OperationResult<IObstacleTrailCollectedToolsView>> CreateSummaryCollectedToolsViewAsync(
            CancellationToken token);

        /// <summary>
        /// Summary views take only a token, with no model or tier argument.
        /// </summary>
        Task<OperationResult<IObstacleTrailObstacleRewardsView>> CreateSummaryObstacleRewardsViewAsync(
            CancellationToken token);

        Task<OperationResult<IObstacleTrailLevelRewardsView>> CreateSummaryLevelRewardsViewAsync(
            CancellationToken token);

        /// <summary>
        /// The only factory method here that returns a popup interface for the summary area.
        /// </summary>
        Task<OperationResult<IObstacleTrailMinigameWinTransitionPopup>> CreateMinigameWinTransitionPopupViewAsync(CancellationToken token);
    }
}

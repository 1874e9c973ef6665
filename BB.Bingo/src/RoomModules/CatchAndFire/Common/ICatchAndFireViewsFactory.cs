/*
 * Declares the factory that builds every view of the module: the mini-game and its tier content,
 * milestone and reward views, pre-round widgets, round widgets and summary views. Almost every
 * creator is asynchronous, takes a CancellationToken and returns an OperationResult wrapping the
 * view, so callers check the result before using the view. CreateMapMilestoneView is the one
 * exception: it is synchronous and returns the view directly. Depending on the creator, views are
 * keyed by a tier id, a mode index or the models and config.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using BB.Bingo.RoomModules.CatchAndFire.Round.Views;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal interface ICatchAndFireViewsFactory
    {
        Task<OperationResult<ICatchAndFireMiniGameView>> CreateMiniGameViewAsync(CancellationToken token);

        /// <summary>
        /// Builds from the whole mini-game model and config plus a mode index, rather than from a
        /// tier id.
        /// </summary>
        Task<OperationResult<ICatchAndFireTierContentView>> CreateTierContentViewAsync(
            CatchAndFireMiniGameModel miniGameModel,
            CatchAndFireConfig config,
            int modeIndex,
            CancellationToken token);

        /// <summary>
        /// Synchronous, with no OperationResult, so a failure cannot be reported through a result
        /// object.
        /// </summary>
        ICatchAndFireMapMilestoneView CreateMapMilestoneView(int tierId);

        /// <summary>
        /// Returns all reward views for the list as one array inside a single result, so success or
        /// failure covers the whole batch rather than each reward.
        /// </summary>
        Task<OperationResult<ICatchAndFireRewardView[]>> CreateMilestoneRewardViewsAsync(
            IReadOnlyList<RewardModel> rewards,
            int tierId,
            CancellationToken token);

        /// <summary>
        /// Has the same shape as CreateMilestoneRewardViewsAsync, but for the final milestone's
        /// additional rewards.
        /// </summary>
        Task<OperationResult<ICatchAndFireRewardView[]>> CreateFinalMilestoneAdditionalRewardViewsAsync(
            IReadOnlyList<RewardModel> rewards,
            int tierId,
            CancellationToken token);

        Task<OperationResult<ICatchAndFireFinalMilestoneRewardsContainerView>>
            CreateFinalMilestoneRewardsContainerViewAsync(int tierId, CancellationToken token);

        /// <summary>
        /// Takes the round model and the config, the same inputs as
        /// CreatePreRoundMaximizedWidgetViewAsync.
        /// </summary>
        Task<OperationResult<ICatchAndFirePreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(
            CatchAndFireRoundModel roundModel,
            CatchAndFireConfig config,
            CancellationToken token);

        Task<OperationResult<ICatchAndFireExtraRewardsContainerView>> CreateExtraRewardsContainerViewAsync(
            int tierId,
            CancellationToken token);

        Task<OperationResult<ICatchAndFireUnlockTierView>> CreateUnlockTierViewAsync(
            int tierId,
            CancellationToken token);

        Task<OperationResult<ICatchAndFirePreRoundFlyItemView>> CreatePreRoundFlyItemViewAsync(
            int mode,
            CancellationToken token);

        Task<OperationResult<ICatchAndFireBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(
            CancellationToken token);

        Task<OperationResult<ICatchAndFireSummaryCollectedItemsView>> CreateSummaryCollectedItemsViewAsync(
            CancellationToken token);

        Task<OperationResult<ICatchAndFireSummaryPhaseView>> CreateSummaryPhaseViewAsync(
            CatchAndFirePhaseStateTypes type,
            int tierId,
            CancellationToken token);

        /// <summary>
        /// The required collected items count is given to the popup when it is created.
        /// </summary>
        Task<OperationResult<ICatchAndFireTutorialPopupView>> CreateTutorialPopupViewAsync(
            int requiredCollectedItemsCount,
            CancellationToken token);

        Task<OperationResult<ICatchAndFireRoundSideWidgetView>> CreateRoundSideWidgetViewAsync(
            int mode,
            CancellationToken token);

        /// <summary>
        /// Returns the shared IModFlyAnimView type rather than a view type specific to this module.
        /// </summary>
        Task<OperationResult<IModFlyAnimView>> CreateRoundFlyItemViewAsync(
            int mode,
            CancellationToken token);

        Task<OperationResult<ICatchAndFireBingoAnimationView>> CreateBingoAnimationViewAsync(
            int mode,
            CancellationToken token);

        /// <summary>
        /// Takes the highest mode index instead of a single mode, unlike the other creators keyed
        /// by mode.
        /// </summary>
        Task<OperationResult<ICatchAndFirePreRoundBffWidgetView>> CreatePreRoundBffWidgetViewAsync(
            int maxModeIndex,
            CancellationToken token);

        Task<OperationResult<ICatchAndFirePreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(
            CatchAndFireRoundModel roundModel,
            CatchAndFireConfig config,
            CancellationToken token);
    }
}

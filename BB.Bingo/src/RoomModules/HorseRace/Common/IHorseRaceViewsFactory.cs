/*
 * Factory contract for every horse race view. Each method is asynchronous, takes a cancellation
 * token and returns an OperationResult. For groups of views, that result wraps a ViewsSet. The
 * caller should check the result before using the view. The inputs vary from none to models, mode
 * or tier numbers, progress values and reward models.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.HorseRace.Bff;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views;
using BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRaceViewsFactory
    {
        /// <summary>
        /// Despite the method name, it yields the round feature bar view.
        /// </summary>
        Task<OperationResult<IHorseRaceRoundFeatureBarView>> CreateRoundProgressBarViewAsync(CancellationToken token);
        /// <summary>
        /// Creates the bingo animation for a given mode.
        /// </summary>
        Task<OperationResult<IHorseRaceBingoAnimationView>> CreateBingoAnimationViewAsync(int mode, CancellationToken token);
        /// <summary>
        /// The fly item comes from a separate call with its own mode argument and is typed only as
        /// a generic mod fly view.
        /// </summary>
        Task<OperationResult<IModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int mode, CancellationToken token);
        Task<OperationResult<IHorseRaceMiniGameView>> CreateMinigameViewAsync(CancellationToken token);
        /// <summary>
        /// The unlock popup is built from one tier progress model.
        /// </summary>
        Task<OperationResult<IHorseRaceMinigameUnlockPopupView>> CreateMinigameUnlockPopupViewAsync(HorseRaceTierProgressModel tierProgressModel, CancellationToken token);
        /// <summary>
        /// The tier view takes the tier model, the user's balanced progress and the remaining time
        /// as a TimeSpan.
        /// </summary>
        Task<OperationResult<IHorseRaceTierView>> CreateMinigameTierViewAsync(HorseRaceTierModel raceTierModel, int userBalancedProgress, System.TimeSpan timeLeft, CancellationToken token);
        /// <summary>
        /// Builds one milestone view per model as a set for one tier, seeded with the user's
        /// balanced progress.
        /// </summary>
        Task<OperationResult<ViewsSet<IHorseRaceMilestoneView>>> CreateMilestonesAsync(int tier, IReadOnlyList<HorseRaceMilestoneModel> models, int userBalancedProgress, CancellationToken token);
        /// <summary>
        /// Same inputs as the milestone set, but it builds midget milestone views.
        /// </summary>
        Task<OperationResult<ViewsSet<IHorseRaceMidgetMilestoneView>>> CreateMidgetMilestonesAsync(int tier, IReadOnlyList<HorseRaceMilestoneModel> models, int userBalancedProgress, CancellationToken token);
        /// <summary>
        /// Puddles are built per tier from the milestone models, with no progress value.
        /// </summary>
        Task<OperationResult<ViewsSet<IHorseRacePuddleView>>> CreatePuddlesAsync(int tier, IReadOnlyList<HorseRaceMilestoneModel> milestoneModels, CancellationToken token);
        /// <summary>
        /// The summary moves view gets a mode and a move count.
        /// </summary>
        Task<OperationResult<IHorseRaceSummaryMovesView>> CreateSummaryMovesViewAsync(int mode, int moves, CancellationToken token);
        /// <summary>
        /// Builds one summary milestones view per tier number.
        /// </summary>
        Task<OperationResult<IHorseRaceSummaryMilestonesView>> CreateSummaryMilestonesViewAsync(int tierNumber, CancellationToken token);
        /// <summary>
        /// The container takes no inputs besides the token. The animator's summary reward flights
        /// receive it.
        /// </summary>
        Task<OperationResult<IHorseRaceSummaryMilestonesContainerView>> CreateSummaryMilestonesContainerViewAsync(CancellationToken token);
        /// <summary>
        /// Builds one reward box per single RewardModel.
        /// </summary>
        Task<OperationResult<IHorseRaceSummaryRewardBoxView>> CreateSummaryRewardBoxViewAsync(RewardModel reward, CancellationToken token);
        /// <summary>
        /// The pre-round widget needs both the game model and the config.
        /// </summary>
        Task<OperationResult<IHorseRacePreRoundWidgetView>> CreatePreRoundWidgetViewAsync(HorseRaceGameModel gameModel, HorseRaceConfig config, CancellationToken token);
        /// <summary>
        /// The pre-round tier view needs only the game model.
        /// </summary>
        Task<OperationResult<IHorseRacePreRoundTierView>> CreatePreRoundTierViewAsync(HorseRaceGameModel gameModel, CancellationToken token);
        /// <summary>
        /// The user mask fly item is selected by mode.
        /// </summary>
        Task<OperationResult<IHorseRacePreRoundUserParticipantMaskFlyItemView>> CreatePreRoundUserParticipantMaskFlyItemViewAsync(int mode, CancellationToken token);
        Task<OperationResult<IHorseRaceBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(CancellationToken token);
        /// <summary>
        /// The tooltip and its reward items are built by separate calls from reward model lists.
        /// </summary>
        Task<OperationResult<IHorseRacePreRoundTierRewardsTooltipView>> CreatePreRoundTierRewardsTooltipViewAsync(IReadOnlyList<RewardModel> rewardModels, CancellationToken token);
        /// <summary>
        /// Returns a set of item views. IHorseRacePreRoundTierRewardsTooltipView.AddRewardViews
        /// accepts a list of this same item type.
        /// </summary>
        Task<OperationResult<ViewsSet<IHorseRaceTierTooltipRewardView>>> CreatePreRoundTierTooltipRewardsAsync(IReadOnlyList<RewardModel> rewardModels, CancellationToken token);
    }
}

/*
 * Declares the factory that asynchronously builds StoryTrail views, grouped by screen: mini game,
 * pre-round, card selection, world, progress bar, round summary, feature bar and animations. Every
 * method takes a cancellation token and returns its view inside an OperationResult, so callers
 * check the result before using the view. A few methods also take inputs that shape the view: a
 * mode index, a direction, an item count, a reward list or a quest model.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Bingo.RoomModules.StoryTrail.PreRound.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal interface IStoryTrailViewsFactory
    {
        // Mini game
        Task<OperationResult<IStoryTrailMiniGameView>> CreateMiniGameViewAsync(CancellationToken token);
        
        // PreRound
        Task<OperationResult<IStoryTrailPreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(CancellationToken token);
        
        // BFF
        Task<OperationResult<IStoryTrailBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(int maxModeIndex, 
                                                                                                       CancellationToken token);

        // WorldView
        Task<OperationResult<IStoryTrailMilestoneRewardsView>> CreateRoadMilestoneRewardsViewAsync(string direction, 
                                                                                                   CancellationToken token);
        /// <summary>
        /// The crossroad variant takes no direction, unlike the road variant, and returns the same
        /// IStoryTrailMilestoneRewardsView type.
        /// </summary>
        Task<OperationResult<IStoryTrailMilestoneRewardsView>> CreateCrossroadMilestoneRewardsViewAsync(CancellationToken token);
        
        /// <summary>
        /// itemsCount is given at creation, and the popup interface also has SetProgressItemsCount
        /// for changing it later.
        /// </summary>
        Task<OperationResult<IStoryTrailMiniGameDisconnectionPopupView>> CreateMiniGameDisconnectionPopupViewAsync(int itemsCount, CancellationToken token);
        
        /// <summary>
        /// Returns the shared IRewardsSummaryPopup type rather than a StoryTrail-specific view.
        /// </summary>
        Task<OperationResult<IRewardsSummaryPopup>> CreateMiniGameSummaryPopupViewAsync(CancellationToken token);
        
        Task<OperationResult<IStoryTrailQuestCompletedView>> CreateQuestCompletedViewAsync(CancellationToken token);

        /// <summary>
        /// The rewards are passed in at creation as a read-only list of RewardModel.
        /// </summary>
        Task<OperationResult<IStoryTrailGrandWinView>> CreateGrandWinViewAsync(IReadOnlyList<RewardModel> rewards, 
                                                                               CancellationToken token);
        
        /// <summary>
        /// Returns IStoryTrailCharacterView, the interface that also carries the movement and
        /// progress members.
        /// </summary>
        Task<OperationResult<IStoryTrailCharacterView>> CreateGrandWinCharacterViewAsync(CancellationToken token);
        
        // Progress bar
        Task<OperationResult<IStoryTrailUncompletedQuestView>> CreateUncompletedQuestViewAsync(Models.StoryTrailQuestModel quest, CancellationToken token);
        /// <summary>
        /// Visibility and progress of the created bar are set later through IsVisible and
        /// SetProgress on its interface.
        /// </summary>
        Task<OperationResult<IStoryTrailMiniGameProgressBarView>> CreateMiniGameProgressBarViewAsync(CancellationToken token);

        // RoundSummary
        Task<OperationResult<IStoryTrailSummaryRewardsListView>> CreateSummaryCollectedMilestonesViewAsync(CancellationToken token);
        /// <summary>
        /// Completed and uncompleted summary quests each get their own view type.
        /// </summary>
        Task<OperationResult<IStoryTrailSummaryCompletedQuestView>> CreateSummaryCompletedQuestViewAsync(CancellationToken token);
        Task<OperationResult<IStoryTrailSummaryUncompletedQuestView>> CreateSummaryUncompletedQuestViewAsync(CancellationToken token);
        /// <summary>
        /// The grand rewards view reuses IStoryTrailSummaryRewardsListView, the same return type as
        /// the collected milestones view.
        /// </summary>
        Task<OperationResult<IStoryTrailSummaryRewardsListView>> CreateSummaryGrandRewardsViewAsync(CancellationToken token);

        // RoundFeatureBar
        Task<OperationResult<IStoryTrailRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(CancellationToken token);
        
        // Animations
        Task<OperationResult<IStoryTrailBingoAnimationView>> CreateBingoAnimationViewAsync(int currentMode, 
                                                                                           CancellationToken token);

        /// <summary>
        /// Both bingo animation creators take the same currentMode int, so the main view and its
        /// fly item can be built for one mode.
        /// </summary>
        Task<OperationResult<IStoryTrailBingoAnimationFlyItemView>> CreateBingoAnimationFlyItemViewAsync(int currentMode, 
                                                                                                         CancellationToken token);
    }
}

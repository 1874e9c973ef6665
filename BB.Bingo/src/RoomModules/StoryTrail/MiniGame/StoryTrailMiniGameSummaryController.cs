/*
 * Shows the end-of-mini-game rewards summary popup, then completes with no value. On start it
 * builds popup parameters from the shared story trail config and summary model. It hands those
 * parameters and a view-creating delegate to the rewards summary command, awaits it, and then
 * calls Complete. The summary model is shared state that is read while the parameters are built
 * and cleared on dispose, so it must be filled before start and is empty afterwards.
 */
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Controllers;
using BB.Features.Rewards;
using BB.UI;
using Monosyne;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame
{
    internal class StoryTrailMiniGameSummaryController : ControllerWithResultBase<Unit>
    {
        private readonly IShowRewardsSummaryPopupsCommand _showRewardsSummaryPopupsCommand;
        private readonly IStoryTrailViewsFactory _storyTrailViewsFactory;
        private readonly IStoryTrailInfoProvider _storyTrailInfoProvider;
        
        
        public StoryTrailMiniGameSummaryController(IShowRewardsSummaryPopupsCommand showRewardsSummaryPopupsCommand,
            IStoryTrailViewsFactory storyTrailViewsFactory,
            IStoryTrailInfoProvider storyTrailInfoProvider)
        {
            _showRewardsSummaryPopupsCommand = showRewardsSummaryPopupsCommand;
            _storyTrailViewsFactory = storyTrailViewsFactory;
            _storyTrailInfoProvider = storyTrailInfoProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Complete runs only after the awaited popup command finishes, so the controller's result
        /// arrives once the popup flow is over.
        /// </summary>
        protected override async void OnStart()
        {
            await ShowSummaryPopupViewAsync();
            
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            // Clears the shared summary so a later run starts from an empty model; anything
            // reading it after dispose sees nothing.
            _storyTrailInfoProvider.SummaryModel.Clear();
        }

        private Task ShowSummaryPopupViewAsync()
        {
            var config = _storyTrailInfoProvider.Config;
            // The reward lists are gathered now, before the popup opens: the showing rewards go
            // into a new list and the claim rewards into a new array, so later changes to the
            // model's collections do not reach these parameters.
            var parameters = new ShowRewardsSummaryPopupCommandParameters(
                config.MiniGameSummaryPopupRewardsMaxAmount,
                config.SummaryPopupDurationMs,
                UI.ShowingBehavior.ShowingBehaviors.Default,
                true,
                RewardsHandlerSettings.RoomModulesSummaryPopupRewardsHandlerSettings,
                GetTotalShowingRewards(),
                _storyTrailInfoProvider.SummaryModel.ClaimRewards.ToArray());
            
            // The view is created lazily through the factory delegate, and both the view factory
            // and the command receive StopToken.
            return _showRewardsSummaryPopupsCommand.ExecuteAsync(this,
                () => _storyTrailViewsFactory.CreateMiniGameSummaryPopupViewAsync(StopToken), parameters, StopToken);
        }

        /// <summary>
        /// Combines the grand rewards, every milestone's rewards and only the completed quests'
        /// rewards, in that order; incomplete quests add nothing. For example, one grand reward,
        /// two milestones with one reward each, and one completed plus one open quest with two
        /// rewards each give 1 + 2 + 2 = 5 entries.
        /// </summary>
        private IReadOnlyList<Features.Models.Rewards.RewardModel> GetTotalShowingRewards()
        {
            var result = new List<Features.Models.Rewards.RewardModel>();
            var model = _storyTrailInfoProvider.SummaryModel;
            
            result.AddRange(model.GrandRewards);
            result.AddRange(model.Milestones.SelectMany(r => r.Rewards));
            result.AddRange(model.Quests.Where(w => w.IsCompleted).SelectMany(r => r.Rewards));
            
            return result;
        }
    }
}

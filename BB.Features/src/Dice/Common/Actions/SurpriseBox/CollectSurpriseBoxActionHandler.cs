/*
 * Collects a surprise-box tile reward. It waits for the dice to hide, claims the processed
 * rewards, builds the box animation view with the first reward skin, and flies it from the current
 * tile to the meeple's rewards placeholder. Cancellation is checked after the dice hide and after
 * view creation; each check returns early.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Dice.Common.Actions.SurpriseBox
{
    internal class CollectSurpriseBoxActionHandler : ICollectSurpriseBoxActionHandler
    {
        private readonly DiceEventAggregator _eventAggregator;
        private readonly IDiceMinigameDataFacade _dataFacade;

        private readonly IDiceMinigameViewsFactory _diceMinigameViewsFactory;
        private readonly IRewardsManager _rewardsManager;

        private readonly ICollectSurpriseBoxAnimator _surpriseBoxAnimator;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public CollectSurpriseBoxActionHandler(DiceEventAggregator eventAggregator, 
            IDiceMinigameDataFacade dataFacade, 
            IDiceMinigameViewsFactory diceMinigameViewsFactory, 
            IRewardsManager rewardsManager, 
            ICollectSurpriseBoxAnimator surpriseBoxAnimator,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _eventAggregator = eventAggregator;
            _dataFacade = dataFacade;
            _diceMinigameViewsFactory = diceMinigameViewsFactory;
            _rewardsManager = rewardsManager;
            _surpriseBoxAnimator = surpriseBoxAnimator;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task HandleAsync(CollectTileRewardsStepActionModel actionModel, IMinigameView minigameView,
                                      ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // A cancellation noticed here returns before anything is claimed.
            await _eventAggregator.HideDiceRequested.Fire();
            if (token.IsCancellationRequested)
                return;

            // Rewards are claimed before the view is created, so a later cancellation still leaves
            // them claimed.
            var rewardsList = _rewardsManager.List(actionModel.ProcessedRewards.SelectArray(r => r.Id)).ToList();
            _rewardsManager.ClaimRewards(rewardsList);

            // Only the first skin is used. With no skins, reward is null, so isCreditsReward is
            // false. Neither setup step below then runs, and the box animates without reward
            // content.
            RewardModel reward = actionModel.RewardSkins.FirstOrDefault();
            var isCreditsReward = reward?.Type == RewardType.Credits;
            
            // The two setup steps are mutually exclusive. A credits reward only gets its amount
            // text, and any other non-null reward gets its reward components filled.
            var result = await new ViewFactoryFlow<ISurpriseBoxAnimRewardView>(() => 
                _diceMinigameViewsFactory.CreateSurpriseBoxAnimationViewAsync(_dataFacade.ThemeName, token), 
                    token, "Create surprise box view")
                .WithVoid(v => v.SetRewardAmount(reward.Amount.ToCommaSeparatedString()), () => isCreditsReward)
                .WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, actionModel.RewardSkins, token), () => reward != null &&!isCreditsReward)
                .RunAsync();

            if (result.IsCancelled)
                return;
            
            // The credits flag is passed on so the animator picks the credits-specific landing
            // animation.
            await _surpriseBoxAnimator.AnimateFlyAsync(minigameView, result.Result, _dataFacade.CurrentTileIndex, isCreditsReward, token);
        }
    }
}

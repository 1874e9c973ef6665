/*
 * Plays the double-dice booster pickup. It hides the dice, loads a themed booster animation view,
 * shows the first reward skin with its description, and flies it through the double-dice animator.
 * It then claims the processed rewards directly through the rewards manager. The animation view is
 * disposed as soon as the flight ends, before anything is claimed. This handler takes the same
 * tile reward step model as the tile handler but uses no child view context and no music
 * registration.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Core;

namespace BB.Features.Dice.Common.Actions.DoubleDice
{
    internal class CollectDoubleDiceActionHandler : ICollectDoubleDiceActionHandler
    {
        private readonly DiceEventAggregator _eventAggregator;
        private readonly IDoubleDiceRewardAnimator _doubleDiceRewardAnimator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly IDiceMinigameViewsFactory _diceMinigameViewsFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IRewardsManager _rewardsManager;
        
        public CollectDoubleDiceActionHandler(DiceEventAggregator eventAggregator, IDoubleDiceRewardAnimator doubleDiceRewardAnimator,
            IRewardViewFactory rewardViewFactory, IDiceMinigameDataFacade dataFacade,
            IDiceMinigameViewsFactory diceMinigameViewsFactory, IRewardDescriptionTextCreator rewardDescriptionTextCreator, IRewardsManager rewardsManager)
        {
            _eventAggregator = eventAggregator;
            _doubleDiceRewardAnimator = doubleDiceRewardAnimator;
            _rewardViewFactory = rewardViewFactory;
            _dataFacade = dataFacade;
            _diceMinigameViewsFactory = diceMinigameViewsFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _rewardsManager = rewardsManager;
        }
        
        public async Task HandleAsync(CollectTileRewardsStepActionModel actionModel, IMinigameView minigameView, ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            await _eventAggregator.HideDiceRequested.Fire();

            if (token.IsCancellationRequested)
                return;
            
            // Only the first skin is shown. RewardSkins must hold at least one entry, because
            // First throws on an empty sequence.
            var reward = actionModel.RewardSkins.First();

            var rewardViewResult =
                await _diceMinigameViewsFactory.CreateDoubleDiceBoosterAnimationViewAsync(_dataFacade.ThemeName, token);
            // A cancelled view load returns before any animation or claim.
            if (rewardViewResult.IsCancelled)
                return;

            var flyRewardView = rewardViewResult.Result;
            // The using block disposes the fly view once the flight finishes, and also if the
            // animator throws.
            using (flyRewardView)
            {
                IContentView rewardView = _rewardViewFactory.Create(reward);
                var description = _rewardDescriptionTextCreator.CreateSimple(reward, TextModes.Default);

                flyRewardView.SetRewardWithDescription(rewardView, description);

                await _doubleDiceRewardAnimator.AnimateFlyAsync(flyRewardView, minigameView, token);
            }

            // Checked after disposal, so a cancelled flight still releases the view but claims
            // nothing.
            if (token.IsCancellationRequested)
                return;
            
            // The ids are resolved to reward objects through the manager's List, and ToList fixes
            // them into a list before ClaimRewards.
            var rewards = _rewardsManager.List(actionModel.ProcessedRewards.SelectArray(r => r.Id)).ToList();
            _rewardsManager.ClaimRewards(rewards);

        }
    }
}

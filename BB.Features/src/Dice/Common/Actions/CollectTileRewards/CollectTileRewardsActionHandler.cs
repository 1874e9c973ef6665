/*
 * Plays a reward pickup on the current board tile. After hiding the dice it loads a themed
 * tile-reward animation view and fills it with a view and a short description of the first reward
 * skin. The animator then flies that view from the tile to the meeple, and all processed reward
 * ids are passed to the rewards handler under a music playback registration. A child view context
 * is created up front and disposed when HandleAsync exits, whether it finishes or returns early on
 * cancellation.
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
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Core;

namespace BB.Features.Dice.Common.Actions.CollectTileRewards
{
    internal class CollectTileRewardsActionHandler : ICollectTileRewardsActionHandler
    {
        private readonly DiceEventAggregator _eventAggregator;
        private readonly ITileRewardAnimator _rewardAnimator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly IDiceMinigameViewsFactory _diceMinigameViewsFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IMusicCoordinator _musicCoordinator;
        
        public CollectTileRewardsActionHandler(DiceEventAggregator eventAggregator, ITileRewardAnimator rewardAnimator,
            IRewardViewFactory rewardViewFactory, IDiceMinigameDataFacade dataFacade,
            IDiceMinigameViewsFactory diceMinigameViewsFactory, IRewardDescriptionTextCreator rewardDescriptionTextCreator, IRewardsHandler rewardsHandler, IMusicCoordinator musicCoordinator)
        {
            _eventAggregator = eventAggregator;
            _rewardAnimator = rewardAnimator;
            _rewardViewFactory = rewardViewFactory;
            _dataFacade = dataFacade;
            _diceMinigameViewsFactory = diceMinigameViewsFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _rewardsHandler = rewardsHandler;
            _musicCoordinator = musicCoordinator;
        }

        public async Task HandleAsync(CollectTileRewardsStepActionModel actionModel, IMinigameView minigameView, ControllerBase controller, IViewContext viewContext,
            CancellationToken token)
        {
            // Created before any await, so every exit path, including the early returns, disposes
            // it.
            using var childContext = viewContext.CreateChild();

            await _eventAggregator.HideDiceRequested.Fire();

            if (token.IsCancellationRequested)
                return;

            // Only the first skin is animated. RewardSkins must hold at least one entry, because
            // First throws on an empty sequence.
            var reward = actionModel.RewardSkins.First();

            var rewardViewResult = await _diceMinigameViewsFactory.CreateTileRewardAnimationViewAsync(_dataFacade.ThemeName, token);
            
            // A cancelled view load returns before anything is animated or handed over.
            if (rewardViewResult.IsCancelled)
                return;

            var animRewardView = rewardViewResult.Result;
            IContentView rewardView = _rewardViewFactory.Create(reward);
            var description = _rewardDescriptionTextCreator.CreateSimple(reward, TextModes.Default);

            animRewardView.SetRewardWithDescription(rewardView, description);
            
            // The data facade's current tile index picks the tile the reward flies from.
            await _rewardAnimator.AnimateFlyAsync(minigameView, animRewardView, _dataFacade.CurrentTileIndex, token);

            // Rewards are handed over only if the flight ended without cancellation.
            if (token.IsCancellationRequested)
                return;

            await HandleRewardsAsync(actionModel, controller, childContext);
        }

        private async Task HandleRewardsAsync(CollectTileRewardsStepActionModel actionModel, ControllerBase controller, IViewContext childContext)
        {
            // The registration is disposed once the rewards handler task finishes.
            using var _ = _musicCoordinator.RegisterUncontrolledPlayback();
                
            // Every processed reward id is passed here, even though only one skin was animated.
            var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);
            await _rewardsHandler.HandleAsync(controller, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, childContext);
        }
    }
}

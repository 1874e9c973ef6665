/*
 * Handles a level-up through an older popup flow that runs directly under a lock on the
 * controller's view context. It builds the popup model, shows the popup filled from that model,
 * and posts a level-up feed entry if the player chose to share. It then claims the rewards and
 * sends a bubbling event to show the powerup widget. Claiming and the event happen only if the
 * controller's stop token is still uncancelled after the popup and sharing steps.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Ftue.PowerupStore;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.LevelUp
{
    internal class HandleOldLevelUpCommand : IHandleLevelUpCommand
    {
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ILevelUpPopupModelFactory _modelFactory;
        private readonly IRewardsManager _rewardsManager;

        public HandleOldLevelUpCommand(
            IFeedpostSharingCommand feedpostSharingCommand,
            IShowPopupCommand showPopupCommand,
            ILevelUpPopupModelFactory modelFactory,
            IRewardsManager rewardsManager
        )
        {
            _feedpostSharingCommand = feedpostSharingCommand;
            _showPopupCommand = showPopupCommand;
            _modelFactory = modelFactory;
            _rewardsManager = rewardsManager;
        }

        public async Task ExecuteAsync(ControllerBase controller, RewardModel levelReward, IReadOnlyCollection<RewardModel> rewards)
        {
            var token = controller.StopToken;

            // The view context lock is held for the whole sequence, including sharing and
            // claiming, and is released when the using block ends, also on exceptions.
            using (var lockedContext = await controller.ViewContext.LockAsync(token))
            {
                LevelUpPopupModel model = _modelFactory.Create(levelReward, rewards);

                var resultOperation = await _showPopupCommand.CreateAndShowPopupAsync<IOldLevelUpPopup, LevelUpPopupResult>(lockedContext, token, popup =>
                {
                    ConfigureLevelUpPopup(popup, model);
                });

                // Sharing needs both a completed popup operation and a ContinueAndShare result; an
                // incomplete operation skips it.
                if (resultOperation.IsCompleted && resultOperation.Result == LevelUpPopupResult.ContinueAndShare)
                {
                    await _feedpostSharingCommand.ExecuteAsync(controller, Feedpost.LevelUp(levelReward.Amount));
                }

                // If the controller was stopped during the popup or sharing, the method returns
                // here, so rewards are not claimed and no event is dispatched.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                _rewardsManager.ClaimRewards(model.Rewards);

                controller.DispatchBubblingEvent(FtuePowerupWidgetEvent.Show);
            }
        }

        /// <summary>
        /// Each PopupRewards lookup uses the indexer, so the model must contain all five keys; the
        /// Chests value is passed to SetChefIngredients.
        /// </summary>
        private static void ConfigureLevelUpPopup(IOldLevelUpPopup popup, LevelUpPopupModel model)
        {
            popup.SetLevel(model.Levels.Current);
            popup.SetCoins(model.PopupRewards[LevelUpPopupReward.Coins]);
            popup.SetCredits(model.PopupRewards[LevelUpPopupReward.Credits]);
            popup.SetPowerups(model.PopupRewards[LevelUpPopupReward.Powerups]);
            popup.SetStatusPoints(model.PopupRewards[LevelUpPopupReward.StatusPoints]);
            popup.SetChefIngredients(model.PopupRewards[LevelUpPopupReward.Chests]);
            popup.SetShareButtonVisible(model.SupportsSharing);
        }
    }
}

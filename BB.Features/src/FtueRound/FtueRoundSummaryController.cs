/*
 * Runs the tutorial round summary screen. When the factory completes the view, it is filled in
 * before being returned. Level progress comes from the session's user inventory. Chest contents
 * and daub alert time come from the tutorial-completion gift rewards. City credits come from the
 * turn-in rewards. After the base controller attaches the view, OnViewAdded starts it. When a
 * handler result carries the HandleLevelUp flag, the level-up command is run with this controller.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.FtueRound.EventHandlers;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;

namespace BB.Features.FtueRound
{
    public class FtueRoundSummaryController : FtueTutorialViewControllerBase<IFtueRoundSummaryView>
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueRoundViewsFactory _viewsFactory;
        private readonly IFtueRoundLevelUpCommand _ftueRoundLevelUpCommand;
        private readonly IRewardsManager _rewardsManager;
        private readonly GameSession _gameSession;

        public FtueRoundSummaryController(
            IFtueRoundInfoProvider infoProvider,
            IFtueRoundViewsFactory viewsFactory,
            IFtueRoundLevelUpCommand ftueRoundLevelUpCommand,
            IRewardsManager rewardsManager,
            GameSession gameSession,
            IFtueRoundSummaryEventHandler[] eventHandlers) : base(infoProvider, eventHandlers)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _ftueRoundLevelUpCommand = ftueRoundLevelUpCommand;
            _rewardsManager = rewardsManager;
            _gameSession = gameSession;
        }

        protected override async Task<OperationResult<IFtueRoundSummaryView>> CreateViewAsync()
        {
            var viewResult = await _viewsFactory.CreateRoundSummaryViewAsync(StopToken);
            // Setup runs only for a completed result; any other result is returned as is for the
            // base controller to act on.
            if (viewResult.IsCompleted)
            {
                var view = viewResult.Result;

                view.SetupLevelProgress(_gameSession.UserInventory);

                SetupCompleteTutorialRewards(view);
            }

            return viewResult;
        }

        protected override Task HandleResultAsync(FtueTutorialEventHandlerResult result)
        {
            // The result is a flags value; without HandleLevelUp nothing more is done, whatever
            // other flags are set.
            if (!result.HasFlag(FtueTutorialEventHandlerResult.HandleLevelUp))
            {
                return Task.CompletedTask;
            }

            return _ftueRoundLevelUpCommand.ExecuteAsync(this);
        }

        private void SetupCompleteTutorialRewards(IFtueRoundSummaryView view)
        {

            var rewards = _rewardsManager.List(RewardEvent.FtueTutorialCompletionGift).ToArray();

            // With no completion gift rewards, chest and daub alert setup are skipped, but the
            // city credits below are still set.
            if (rewards.Length > 0)
            {
                // Only the first container reward is used; its nested rewards are summed per type
                // by ExtractCompletionChestRewards.
                if (rewards.FirstOrDefault(r => r.Type == RewardType.RewardContainer) != null)
                {
                    var chestRewards = ExtractCompletionChestRewards(rewards.First(r => r.Type == RewardType.RewardContainer));
                    view.SetupCompletionChestRewards(chestRewards);
                }

                var daubAlert = rewards.FirstOrDefault(r => r.Type == RewardType.BoostDaubAlert);

                if (daubAlert != null)
                {
                    view.SetupDaubAlertTime(daubAlert.Options.SecondsPurchased);
                }
            }

            // City credits come from the turn-in reward list, not the completion gift, and only
            // the first Credits entry is shown.
            var cityCredit = _rewardsManager
                .List(RewardEvent.Turnin)
                .FirstOrDefault(r => r.Type == RewardType.Credits);

            if (cityCredit != null)
            {
                view.SetupCompleteCityCredits(cityCredit.Amount);
            }

        }

        protected override void OnViewAdded()
        {
            View.Start();
        }

        /// <summary>
        /// Returns exactly three pairs, in the order coins, credits, powerups; a type absent from
        /// the chest sums to 0, so the view always gets all three. Example: chest rewards Coins
        /// 100, Coins 50, Credits 5 give (Coins,150), (Credits,5), (Powerups,0).
        /// </summary>
        private static (RewardType, long)[] ExtractCompletionChestRewards(RewardModel chest)
        {
            return new []
                {
                    RewardType.Coins,
                    RewardType.Credits,
                    RewardType.Powerups
                }
                .Select(t => (t, GetAmount(chest.Options.Rewards, t)))
                .ToArray();
        }

        private static long GetAmount(RewardModel[] rewards, RewardType rewardType)
        {
            return rewards
                .Where(r => r.Type == rewardType)
                .Sum(r => r.Amount);
        }

    }
}

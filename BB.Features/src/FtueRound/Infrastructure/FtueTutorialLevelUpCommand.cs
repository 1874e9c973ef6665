/*
 * Runs the tutorial level-up step. If the rewards manager lists any level-up rewards, the command
 * sends a level-up impression and hands the rewards to the rewards handler with the tutorial
 * settings. After that handler finishes, it sends a level-up click, and both events carry the
 * user's current level. With no rewards it sends nothing and returns a completed task.
 */
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Ftue.Analytics;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.FtueRound.Infrastructure
{
    internal class FtueTutorialLevelUpCommand : IFtueRoundLevelUpCommand
    {
        private readonly IRewardsManager _rewardsManager;
        private readonly IFtueAnalytics _analytics;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly GameSession _gameSession;

        public FtueTutorialLevelUpCommand(
            IRewardsManager rewardsManager,
            IFtueAnalytics analytics,
            IRewardsHandler rewardsHandler,
            GameSession gameSession)
        {
            _rewardsManager = rewardsManager;
            _analytics = analytics;
            _rewardsHandler = rewardsHandler;
            _gameSession = gameSession;
        }

        public Task ExecuteAsync(ControllerBase controller)
        {
            // ToArray fixes the list once, so the emptiness check and the handler see the same
            // rewards.
            var rewards = _rewardsManager.List(RewardEvent.LevelUp).ToArray();

            if (rewards.Any() is false)
            {
                return Task.CompletedTask;
            }

            return LevelUpAsync(controller, rewards);
        }

        private async Task LevelUpAsync(ControllerBase controller, RewardModel[] rewards)
        {
            // The level is copied before the await, so both analytics events carry the same value
            // even if the level changes while the rewards are handled.
            long newLevel = _gameSession.UserInventory.LevelInfo.Level;

            _analytics.SendLevelUpImpression(newLevel);

            // The click event is sent only after the handler's task completes, and it is not sent
            // if that task faults.
            await _rewardsHandler.HandleAsync(controller, rewards, RewardsHandlerSettings.FtueTutorialRewardsHandlerSettings);

            _analytics.SendLevelUpClick(newLevel);
        }
    }
}

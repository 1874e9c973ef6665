using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Standard handling of rewards: the stored rewards named by the call are claimed through the
    /// rewards manager, which takes them out of the repository and dispatches each of them.
    /// </summary>
    public class RewardsHandler : IRewardsHandler
    {
        private readonly IRewardsManager _rewardsManager;

        public RewardsHandler(IRewardsManager rewardsManager)
        {
            _rewardsManager = rewardsManager;
        }

        public Task HandleAsync(ControllerBase controller, long[] rewardIds, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            return HandleAsync(controller, _rewardsManager.List(rewardIds).ToArray(), settings, viewContext);
        }

        public Task HandleAsync(ControllerBase controller, RewardModel[] rewards, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            if ((settings ?? RewardsHandlerSettings.Default).ClaimRemainingRewards)
            {
                _rewardsManager.ClaimRewards(rewards);
            }

            return Task.CompletedTask;
        }

        public Task HandleAsync(ControllerBase controller, RewardEvent rewardEvent, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            return HandleAsync(controller, _rewardsManager.List(rewardEvent).ToArray(), settings, viewContext);
        }

        public Task HandleAsync(ControllerBase controller, RewardType rewardType, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            return HandleAsync(controller, _rewardsManager.List(rewardType).ToArray(), settings, viewContext);
        }
    }
}

/*
 * Handles a reward action by handing the reward ids from the feature context's model to the
 * rewards handler. The source controller is read before the context is told to continue.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class RewardActionHandler : ActionHandlerBase<RewardAction>
    {
        private readonly IRewardsHandler _rewardsHandler;
        
        public RewardActionHandler(IRewardsHandler rewardsHandler) : base(ActionType.Reward)
        {
            _rewardsHandler = rewardsHandler;
        }

        protected override async Task OnHandleActionAsync(RewardAction action, IFeatureContext context)
        {
            ControllerBase controller = context.SourceController;
        
            // Continue is called before the rewards are processed, so the feature flow is not held
            // up while rewards are handled.
            context.Continue();

            var rewards = context.ContextModel.Rewards;
            // A null reward list or an empty one both end without calling the rewards handler.
            if (rewards != null)
            {
                var rewardIds = rewards.Select(x => x.Id).ToArray();
                if (rewardIds.Any())
                    await _rewardsHandler.HandleAsync(controller, rewardIds); 
            }
        }
    }
}

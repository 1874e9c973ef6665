/*
 * Chef tip controller outcome that carries the chef id for collecting that chef's mission rewards.
 */
using BB.Controllers;
using BB.Utils;
using Core;

namespace BB.Features.Chef.External.Tips.Infrastructure.Results
{
    public class ChefTipControllerCollectMissionRewardsResult : ChefTipControllerResultBase
    {
        public readonly int ChefId;

        public ChefTipControllerCollectMissionRewardsResult(int chefId)
        {
            ChefId = chefId;
        }
    }
}

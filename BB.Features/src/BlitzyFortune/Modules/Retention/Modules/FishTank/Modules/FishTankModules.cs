/*
 * Lists the composition modules of the fish tank's sub-features. The property builds a new array
 * on each read, so each caller gets fresh module instances.
 */
using System.Collections.Generic;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Composition;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Composition;
using BB.Features.Composition.Infra;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules
{
    internal class FishTankModules : IModules
    {
        public IEnumerable<ICompositionModule> Modules => new ICompositionModule[]
        {
            new CollectMilestoneRewardsModule(),
            new CollectFishRewardModule(),
        };
    }
}

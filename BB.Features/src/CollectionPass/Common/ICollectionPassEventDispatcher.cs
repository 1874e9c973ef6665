/*
 * Declares the entry point that hands out a collection pass reward model.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassEventDispatcher
    {
        void Give(RewardModel rewardModel);
    }
}

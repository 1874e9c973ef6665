/*
 * Creates a reward content view for a feature id and type at a Size; destination defaults to
 * RewardDestination.Default.
 */
using BB.Assets;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.Joker.Views.Reward
{
    public interface IJokerRewardViewFactory
    {
        IContentView Create(int featureId, JokerFeatureType featureType, Size size,
            RewardDestination destination = RewardDestination.Default);
    }
}

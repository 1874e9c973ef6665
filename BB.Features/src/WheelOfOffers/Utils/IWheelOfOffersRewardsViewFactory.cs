/*
 * Builds a content view for one reward at a given size, with an optional custom-centering flag.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.WheelOfOffers.Utils
{
    public interface IWheelOfOffersRewardsViewFactory
    {
        IContentView Create(RewardModel rewardModel, Size size, bool isCustomCentering = false);
    }
}

/*
 * Converted video ad reward: the message's view id paired with the reward converted from its first
 * entry.
 */
using BB.Features.Models.Rewards;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Models
{
    internal class VideoAdsRewardModel
    {
        public readonly string ViewId;

        public readonly RewardModel Reward;

        public VideoAdsRewardModel(string viewId, RewardModel reward)
        {
            ViewId = viewId;
            Reward = reward;
        }
    }
}

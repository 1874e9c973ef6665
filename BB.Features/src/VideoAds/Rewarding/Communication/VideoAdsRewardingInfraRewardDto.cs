/*
 * One reward entry; rewardResult holds a JSON array of RewardDto.
 */
#nullable enable
namespace BB.Features.VideoAds.Rewarding.Communication
{
    internal class VideoAdsRewardingInfraRewardDto
    {
        public string rewardResult;
    }
}

/*
 * Internal Try-pattern converter from a rewarding success DTO to a reward model; false means no
 * reward was produced.
 */
using BB.Features.VideoAds.Rewarding.Models;

namespace BB.Features.VideoAds.Rewarding.Communication
{
    internal interface IVideoAdsRewardingConverter
    {
        bool TryConvert(VideoAdsRewardingSucceedDto dto, out VideoAdsRewardModel reward);
    }
}

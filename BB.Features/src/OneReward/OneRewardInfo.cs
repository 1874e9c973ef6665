/*
 * Reward data carried by the server session; the settings and the disabled service read its
 * fields.
 */
namespace BB.Features.OneReward
{
    public class OneRewardInfo
    {
        public bool Active;
        public OneRewardTier Tier;
        public string AppKey;
        public string BaseUrl;
        public int Platform;
        public StatusModel[] TierInfos;
    }
}

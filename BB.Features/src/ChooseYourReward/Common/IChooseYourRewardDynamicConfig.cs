/*
 * Dynamic settings for request retries: the retry count and the delay in milliseconds.
 */
namespace BB.Features.ChooseYourReward.Common
{
    internal interface IChooseYourRewardDynamicConfig
    {
        int RequestRetryTimes { get; }

        int RequestRetryDelayMs { get; }
    }
}

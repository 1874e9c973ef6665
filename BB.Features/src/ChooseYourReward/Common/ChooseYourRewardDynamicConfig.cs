/*
 * Reads the retry count and retry delay for the select request from dynamic config once, in the
 * constructor, and falls back to 2 and 500 ms when a key is not set.
 */
using DynamicConfig;
using BB.Utils;

namespace BB.Features.ChooseYourReward.Common
{
    internal class ChooseYourRewardDynamicConfig : IChooseYourRewardDynamicConfig
    {
        public ChooseYourRewardDynamicConfig(IDynamicConfig dynamicConfig)
        {
            RequestRetryTimes = dynamicConfig.GetOrDefault<int>("choose_your_reward:select:request_retry_times", 2);
            RequestRetryDelayMs = dynamicConfig.GetOrDefault<int>("choose_your_reward:select:request_retry_delay_ms", 500);
        }

        public int RequestRetryTimes { get; }
        public int RequestRetryDelayMs { get; }
    }
}

/*
 * Reads the messaging retry switch, the interval in milliseconds and the attempt count from
 * dynamic config once, in the constructor. Later config changes do not reach this instance.
 */
using DynamicConfig;

namespace BB.Slots.Common.Networking.Services
{
    internal class SlotRetrySettings : ISlotRetrySettings
    {
        public SlotRetrySettings(IDynamicConfig dynamicConfig)
        {
            IsRetryEnabled = dynamicConfig.Get<bool>($"slots:messaging_retry_enabled");
            RetryIntervalMs = dynamicConfig.Get<int>($"slots:messaging_retry_interval_ms");
            RetryAttemptsCount = dynamicConfig.Get<int>($"slots:messaging_retry_count");
        }

        public bool IsRetryEnabled { get; }
        public int RetryIntervalMs { get; }
        public int RetryAttemptsCount { get; }
    }
}

/*
 * Retry settings: an enable flag, an interval in milliseconds and an attempt count.
 */
namespace BB.Slots.Common.Networking.Services
{
    internal interface ISlotRetrySettings
    {
        bool IsRetryEnabled { get; }
        int RetryIntervalMs { get; }
        int RetryAttemptsCount { get; }
    }
}

/*
 * Maps Elite subscription sources to the strings used in instrumentation and analytics events.
 * Both mappings throw NotSupportedException for a source they do not list. Instrumentation covers
 * only the two banner sources, while analytics also covers the high prize collect incentive.
 */
using System;

namespace BB.Features.Subscriptions.Elite
{
    public static class EliteSubscriptionSourcesExtensions
    {
        public static string ForInstrumentation(this EliteSubscriptionSource source)
        {
            switch (source)
            {
                case EliteSubscriptionSource.BlitzyFortuneEliteBanner:
                    return "BlitzyFortune.DailyWheel.EliteBanner";
                case EliteSubscriptionSource.BlitzyFortuneSummaryBanner:
                    return "BlitzyFortune.DailyWheel.SummaryBanner";
                default:
                    // BlitzyFortuneHighPrizeCollectIncentive has no instrumentation string and
                    // ends up here, along with any other unlisted source.
                    throw new NotSupportedException($"{source} is not supported for instrumentation.");
            }
        }

        public static string ForAnalytics(this EliteSubscriptionSource source)
        {
            switch (source)
            {
                case EliteSubscriptionSource.BlitzyFortuneEliteBanner:
                    return "from_elite_banner";
                case EliteSubscriptionSource.BlitzyFortuneSummaryBanner:
                    return "from_summary_banner";
                case EliteSubscriptionSource.BlitzyFortuneHighPrizeCollectIncentive:
                    return "on_high_wedge_reward";
                default:
                    // Any source not listed above throws here instead of returning a fallback
                    // string.
                    throw new NotSupportedException($"{source} is not supported for analytics.");
            }
        }
    }
}

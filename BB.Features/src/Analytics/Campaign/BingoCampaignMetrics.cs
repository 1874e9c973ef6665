/*
 * Reports level-ups to the campaign metrics service as fire-and-forget calls and logs failures
 * instead of throwing them.
 */
using System;
using System.Threading.Tasks;
using CampaignMetrics;
using CampaignMetrics.Models;
using XLog;

namespace BB.Features.Analytics.Campaign
{
    class BingoCampaignMetrics : IBingoCampaignMetrics
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BingoCampaignMetrics));

        private readonly ICampaignMetrics _campaignMetrics;

        public BingoCampaignMetrics(ICampaignMetrics campaignMetrics)
        {
            _campaignMetrics = campaignMetrics;
        }

        public void LogLevelUp(int level)
        {
            WrapAction(() => _campaignMetrics.LogLevelUpAsync(new global::CampaignMetrics.Models.LevelUp {Level = level}));
        }

        /// <summary>
        /// async void lets the caller return without waiting. The try/catch keeps exceptions,
        /// including any thrown synchronously by asyncAction, from escaping, because they could not
        /// reach the caller.
        /// </summary>
        private static async void WrapAction(Func<Task> asyncAction)
        {
            try
            {
                await asyncAction().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Error("Unable to send CampaignMetricsEvent", exception);
            }
        }
    }
}

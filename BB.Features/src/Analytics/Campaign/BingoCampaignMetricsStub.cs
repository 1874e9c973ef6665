/*
 * An IBingoCampaignMetrics that discards every level-up report.
 */
namespace BB.Features.Analytics.Campaign
{
    class BingoCampaignMetricsStub : IBingoCampaignMetrics
    {
        public void LogLevelUp(int level)
        {
        }
    }
}

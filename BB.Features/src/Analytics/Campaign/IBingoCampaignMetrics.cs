/*
 * Reports a level-up, with the level number, to campaign metrics.
 */
namespace BB.Features.Analytics.Campaign
{
    public interface IBingoCampaignMetrics
    {
        void LogLevelUp(int level);
    }
}

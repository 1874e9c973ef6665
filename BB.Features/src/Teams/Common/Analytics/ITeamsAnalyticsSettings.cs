/*
 * Holds one flag saying whether round summary analytics is active.
 */
namespace BB.Features.Teams.Common.Analytics
{
    public interface ITeamsAnalyticsSettings
    {
        bool IsRoundSummaryAnalyticsFeatureActive { get; }
    }
}

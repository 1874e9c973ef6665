/*
 * Reports analytics for opening and closing the meta challenge and its rules; only the open report
 * carries a source.
 */
namespace BB.Features.MetaChallenge.Common.Analytics
{
    public interface IMetaChallengeAnalytics
    {
        void ReportOpenMetaChallenge(OpenMetaChallengeSource source);
        void ReportCloseMetaChallenge();
        void ReportOpenMetaChallengeRules();
        void ReportCloseMetaChallengeRules();
    }
}

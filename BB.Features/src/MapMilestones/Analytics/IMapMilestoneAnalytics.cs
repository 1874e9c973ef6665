/*
 * Analytics sink with one call that reports a clicked milestone by its integer id.
 */
namespace BB.Features.MapMilestones.Analytics
{
    public interface IMapMilestoneAnalytics
    {
        void ReportMilestoneClicked(int milestoneId);
    }
}

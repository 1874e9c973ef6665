/*
 * Supplies asset paths for the retention progress view, its passed, upcoming and last milestone
 * views, the day status view and the heart, plus a config path for each config name.
 * IRetentionProgressViewFactory.CreateRetentionProgressViewConfig also takes a configName.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common
{
    internal interface IRetentionProgressPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetRetentionProgressConfigPath(
            string configName);

        string GetRetentionProgressViewPath();

        string GetRetentionProgressPassedMilestoneViewPath();

        string GetRetentionProgressUpcomingMilestoneViewPath();

        string GetRetentionProgressLastMilestoneViewPath();

        string GetRetentionProgressDayStatusViewPath();

        string GetHeartPath();
    }
}

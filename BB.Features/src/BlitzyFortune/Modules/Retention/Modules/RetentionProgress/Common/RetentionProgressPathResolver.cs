/*
 * Builds the asset paths for the retention progress bar from the skin in the opening state. The
 * bundle id is computed once in the constructor, and every path getter appends a file name to that
 * cached id. Because one instance serves both interfaces, the path getters and GetBundleId always
 * share the same prefix.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common
{
    internal class RetentionProgressPathResolver : IRetentionProgressPathResolver, IBlitzyFortuneBundleIdProvider
    {
        /// <summary>
        /// Cached prefix for every path. It is fixed at construction, so a later change to
        /// OpenState.Skin is not picked up.
        /// </summary>
        private readonly string _bundleId;

        public RetentionProgressPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = ComposeBundleId(blitzyFortuneContext.OpenState.Skin);
        }

        public string GetBundleId()
        {
            return _bundleId;
        }

        /// <summary>
        /// Joins the bundle id and configName with a slash, without checking configName, so an
        /// empty name yields a path ending in "/".
        /// </summary>
        public string GetRetentionProgressConfigPath(string configName)
        {
            return _bundleId + "/" + configName;
        }

        public string GetRetentionProgressViewPath()
        {
            return _bundleId + "/main_progress.object";
        }

        public string GetRetentionProgressPassedMilestoneViewPath()
        {
            return _bundleId + "/passed_milestone.object";
        }

        public string GetRetentionProgressUpcomingMilestoneViewPath()
        {
            return _bundleId + "/upcoming_milestone.object";
        }

        public string GetRetentionProgressLastMilestoneViewPath()
        {
            return _bundleId + "/last_milestone.object";
        }

        public string GetRetentionProgressDayStatusViewPath()
        {
            return _bundleId + "/day_status.object";
        }

        public string GetHeartPath()
        {
            return _bundleId + "/heart.object";
        }
        
        /// <summary>
        /// The result is the fixed retention root plus "progress/" plus the skin. For example, skin
        /// "x" gives "dynamic/features/blitzy_fortune/retention/progress/x", and GetHeartPath then
        /// returns that id plus "/heart.object".
        /// </summary>
        private static string ComposeBundleId(string skin)
        {
            return $"dynamic/features/blitzy_fortune/retention/{"progress/" + skin}";
        }
    }
}

/*
 * Builds the asset bundle id for the milestone-reward collect animation once, from the skin in the
 * open state, and derives the scene and config paths by appending to it. One object serves as both
 * the path resolver and the bundle id provider.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Common
{
    internal class CollectMilestoneRewardsPathResolver : ICollectMilestoneRewardsPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _bundleId;

        public CollectMilestoneRewardsPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = GetBundleId(blitzyFortuneContext.OpenState.Skin);
        }

        public string GetBundleId()
        {
            return _bundleId;
        }

        public string GetCollectMilestoneRewardsViewPath()
        {
            return _bundleId + "/scene.object";
        }

        public string GetCollectMilestoneViewConfigPath(string configName)
        {
            return _bundleId + "/" + configName;
        }

        /// <summary>
        /// The skin is the last path segment, so skin "a" gives
        /// dynamic/features/blitzy_fortune/retention/fish_tank/collect_animations/milestone_reward/a,
        /// and the scene path ends in a/scene.object.
        /// </summary>
        private static string GetBundleId(string skin)
        {
            return string.Format("dynamic/features/blitzy_fortune/retention/{0}",
                "fish_tank/collect_animations/milestone_reward/" + skin);
        }
    }
}

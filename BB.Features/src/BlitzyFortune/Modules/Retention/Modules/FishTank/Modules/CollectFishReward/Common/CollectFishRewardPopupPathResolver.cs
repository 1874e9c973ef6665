/*
 * Builds the asset bundle id for the collect-fish-reward popup once, at construction, from the
 * skin in the opening state, and derives the popup scene path from that id. GetBundleId exposes
 * the same stored id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common
{
    internal class CollectFishRewardPopupPathResolver : ICollectFishRewardPopupPathResolver 
    {
        private readonly string _bundleId;

        public CollectFishRewardPopupPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = GetBundleId(blitzyFortuneContext.OpenState.Skin);
        }
        
        public string GetBundleId()
        {
            return _bundleId;
        }
        
        public string GetCollectFishRewardPopupPath()
        {
            return $"{_bundleId}/scene.object";
        }

        private static string GetBundleId(string skin)
        {
            // Differs from the particles resolver only in the "collect_popup" segment, so a skin
            // value "x" gives ".../fish_reward/collect_popup/x".
            return $"dynamic/features/blitzy_fortune/retention/{"fish_tank/collect_animations/fish_reward/collect_popup/" + skin}";
        } 
    }
}

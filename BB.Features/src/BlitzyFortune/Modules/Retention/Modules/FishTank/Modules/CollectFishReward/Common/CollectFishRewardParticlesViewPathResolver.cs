/*
 * Builds the asset bundle id for the fish-reward particles once, at construction, from the skin in
 * the opening state, and derives the particles scene path from that id. GetBundleId exposes the
 * same stored id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common
{
    internal class CollectFishRewardParticlesViewPathResolver : ICollectFishRewardParticlesViewPathResolver
    {
        private readonly string _bundleId;

        public CollectFishRewardParticlesViewPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = GetBundleId(blitzyFortuneContext.OpenState.Skin);
        }
        
        public string GetBundleId()
        {
            return _bundleId;
        }
        
        public string GetCollectFishRewardParticlesViewPath()
        {
            return $"{_bundleId}/scene.object";
        }

        private static string GetBundleId(string skin)
        {
            // For a skin value "x" the id ends in ".../fish_reward/particles/x", and the scene
            // path adds "/scene.object" after it.
            return $"dynamic/features/blitzy_fortune/retention/{"fish_tank/collect_animations/fish_reward/particles/" + skin}";
        } 
    }
}

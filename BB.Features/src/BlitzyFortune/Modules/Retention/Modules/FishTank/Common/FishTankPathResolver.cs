/*
 * Builds asset paths for the fish tank from the skin read once from the context's open state at
 * construction. The bundle id is cached, and each view or config path is that id followed by a
 * fixed file name.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common
{
    internal class FishTankPathResolver : IFishTankPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _bundleId;
        public FishTankPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = GetBundleId(blitzyFortuneContext.OpenState.Skin);
        }

        public string GetBundleId() => _bundleId;
        public string GetFishTankViewPath() => $"{_bundleId}/fish_tank.object";
        public string GetMainFishViewPath() => $"{_bundleId}/main_fish.object";
        public string GetOrdinaryFishViewPath() => $"{_bundleId}/ordinary_fish.object";
        public string GetAnimationConfigPath() => $"{_bundleId}/config.json";
        /// <summary>
        /// The nested interpolation only inserts the inner string, so a skin "blue" gives
        /// "dynamic/features/blitzy_fortune/retention/fish_tank/main_view/blue".
        /// </summary>
        private static string GetBundleId(string skin) => $"dynamic/features/blitzy_fortune/retention/{$"fish_tank/main_view/{skin}"}";
    }
}

/*
 * Builds asset paths in the rules bundle for the current skin. The bundle id is computed once in
 * the constructor from OpenState, so the context must be initialized before this resolver is
 * created.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneInstructionsPathResolver : IBlitzyFortuneInstructionsPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _bundleId;

        public BlitzyFortuneInstructionsPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = GetBundleId(blitzyFortuneContext.OpenState.Skin);
        }

        public string GetBundleId() => _bundleId;

        /// <summary>
        /// For skin "classic" this yields
        /// dynamic/features/blitzy_fortune/info/classic/feature_rules.object.
        /// </summary>
        public string GetFeatureRulesViewPath() => $"{_bundleId}/feature_rules.object";

        private string GetBundleId(string skin) => $"dynamic/features/blitzy_fortune/info/{skin}";
    }
}

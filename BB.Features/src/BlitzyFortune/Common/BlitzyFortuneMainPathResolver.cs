/*
 * Builds asset paths in the main-view background bundle for the current skin. The bundle id is
 * fixed in the constructor from OpenState.Skin, so the context must be initialized first.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneMainPathResolver : IBlitzyFortuneMainPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _bundleId;

        public BlitzyFortuneMainPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _bundleId = GetBundleId(blitzyFortuneContext.OpenState.Skin);
        }

        public string GetBundleId() => _bundleId;

        public string GetBackgroundMainViewPath() => $"{_bundleId}/scene.object";

        public string GetPrsStatusViewPath() => $"{_bundleId}/prs.object";

        public string GetDailyCreditsWidgetViewPath() => $"{_bundleId}/daily_credits_widget.object";

        /// <summary>
        /// The concatenation puts main_view/ before the skin. Skin "classic" gives
        /// dynamic/features/blitzy_fortune/background/main_view/classic, and GetPrsStatusViewPath
        /// then appends /prs.object. A null skin leaves the id ending in main_view/.
        /// </summary>
        private static string GetBundleId(string skin) => $"dynamic/features/blitzy_fortune/background/{"main_view/" + skin}";
    }
}

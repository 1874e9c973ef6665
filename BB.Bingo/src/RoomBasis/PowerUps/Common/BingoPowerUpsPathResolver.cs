/*
 * Builds the asset bundle ids for four power-up badge widget variants, and the path of the badge
 * view object inside each bundle. Each id is the shared prefix format filled with one variant
 * folder name. It is computed the first time its property is read and then kept in a backing
 * field. GetOptionalBundleIds hands out all four ids, and each Resolve method appends
 * "/power_up#.object" to one of them.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal class BingoPowerUpsPathResolver : IBingoPowerUpsPathResolver
    {
        private const string BundlePrefix = "dynamic/features/bingo_modules/powerups/{0}";

        private string _zeroCooldownBundleId;

        private string _regularCooldownBundleId;

        private string _autoReleaseBundleId;

        private string _zeroCooldownWithAutoReleaseBundleId;

        /// <summary>
        /// Null-coalescing assignment formats the id once and then returns the cached field, e.g.
        /// "dynamic/features/bingo_modules/powerups/zero_cooldown_widget".
        /// </summary>
        private string ZeroCooldownBundleId => _zeroCooldownBundleId ?? (_zeroCooldownBundleId = string.Format(BundlePrefix, "zero_cooldown_widget"));

        private string RegularCooldownBundleId => _regularCooldownBundleId ?? (_regularCooldownBundleId = string.Format(BundlePrefix, "regular_cooldown_widget"));

        private string AutoReleaseBundleId => _autoReleaseBundleId ?? (_autoReleaseBundleId = string.Format(BundlePrefix, "auto_release_widget"));

        private string ZeroCooldownWithAutoReleaseBundleId => _zeroCooldownWithAutoReleaseBundleId ?? (_zeroCooldownWithAutoReleaseBundleId = string.Format(BundlePrefix, "zero_cooldown_with_auto_release_widget"));

        /// <summary>
        /// A new array is built on every call, ordered zero cooldown, regular, auto-release, then
        /// zero cooldown with auto-release.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[]
            {
                ZeroCooldownBundleId,
                RegularCooldownBundleId,
                AutoReleaseBundleId,
                ZeroCooldownWithAutoReleaseBundleId
            };
        }

        /// <summary>
        /// E.g. "dynamic/features/bingo_modules/powerups/zero_cooldown_widget/power_up#.object".
        /// </summary>
        public string ResolveZeroCooldownPowerUpBadgeViewPath()
        {
            return $"{ZeroCooldownBundleId}/power_up#.object";
        }

        public string ResolveRegularCooldownPowerUpBadgeViewPath()
        {
            return $"{RegularCooldownBundleId}/power_up#.object";
        }

        public string ResolveAutoReleasePowerUpBadgeViewPath()
        {
            return $"{AutoReleaseBundleId}/power_up#.object";
        }

        public string ResolveZeroCooldownWithAutoReleasePowerUpBadgeViewPath()
        {
            return $"{ZeroCooldownWithAutoReleaseBundleId}/power_up#.object";
        }
    }
}

/*
 * Resolves where promo badge assets live. The round and pre-round methods put the asset name as a
 * folder under the promo directory with a fixed file name. TryResolveByActiveModulePath offers a
 * fallback taken from the first active module that also exposes a skin.
 */
using BB.Bingo.Room.Modules.Common;
using Packages;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    internal class PromoBadgePathResolver : IPromoBadgePathResolver
    {
        private readonly IModuleInfoProvider[] _moduleInfoProviders;
        public PromoBadgePathResolver(IModuleInfoProvider[] moduleInfoProviders)
        {
            _moduleInfoProviders = moduleInfoProviders;
        }

        public string ResolveRoundPromoBadgeViewPath(string assetName)
        {
            return $"dynamic/features/bingo_modules/promo/{assetName}/{"round_badge#.object"}";
        }

        public string ResolvePreRoundPromoBadgeViewPath(string assetName)
        {
            return $"dynamic/features/bingo_modules/promo/{assetName}/{"pre_round_badge#.object"}";
        }
        
        /// <summary>
        /// Providers are checked in array order, and inactive ones or ones that are not
        /// ISkinInfoProvider are skipped. With no match, including an empty array, it returns false
        /// and a null path.
        /// </summary>
        public bool TryResolveByActiveModulePath(out string path)
        {
            foreach (var moduleInfoProvider in _moduleInfoProviders)
            {
                if (!moduleInfoProvider.IsActive)
                {
                    continue;
                }

                var skinInfoProvider = moduleInfoProvider as ISkinInfoProvider;
                if (skinInfoProvider != null)
                {
                    path = PackageList.GetFeatureModFullPath(skinInfoProvider.SkinName, "promo#.object");
                    return true;
                }
            }

            path = null;
            return false;
        }
    }
}

/*
 * Produces candidate asset paths for the mini-game promo badge. One path is formatted from a
 * custom asset name under a fixed promo folder. The other is built from the skin name of the first
 * active module provider that exposes a skin.
 */
using BB.Bingo.Room.Modules.Common;
using JetBrains.Annotations;
using Packages;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame
{
    [UsedImplicitly]
    internal class MiniGamePromoPathResolver : IMiniGamePromoPathResolver
    {
        private readonly IModuleInfoProvider[] _moduleInfoProviders;
        
        public MiniGamePromoPathResolver(IModuleInfoProvider[] moduleInfoProviders)
        {
            _moduleInfoProviders = moduleInfoProviders;
        }

        public string ResolveByCustomAssetPath(string assetName)
        {
            // Example: assetName "spring" gives
            // "dynamic/features/bingo_modules/promo/spring/minigame_badge.object"; the name is
            // inserted without any check.
            return $"dynamic/features/bingo_modules/promo/{assetName}/minigame_badge.object";
        }

        /// <summary>
        /// Providers are scanned in array order, skipping inactive ones and ones that are not
        /// ISkinInfoProvider. The first match wins. If none match, the result is false with a null
        /// path.
        /// </summary>
        public bool TryResolveByActievModulePath(out string path)
        {
            foreach (IModuleInfoProvider moduleInfoProvider in _moduleInfoProviders)
            {
                if (!moduleInfoProvider.IsActive)
                {
                    continue;
                }

                if (!(moduleInfoProvider is ISkinInfoProvider skinInfoProvider))
                {
                    continue;
                }

                path = PackageList.GetFeatureModFullPath(skinInfoProvider.SkinName, "minigame_badge.object");
                return true;
            }

            path = null;
            return false;
        }
    }
}

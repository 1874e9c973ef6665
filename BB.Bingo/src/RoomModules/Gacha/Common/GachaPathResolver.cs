/*
 * Builds the asset and sound paths for the gacha skin. All of them sit under one bundle folder
 * named after the skin. The sound and optional-bundle queries return results only while the gacha
 * info provider reports the feature as active.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    internal class GachaPathResolver : IModSoundPathResolver, IGachaPathResolver, IOptionalAssetsBundleIdsProvider
    {
        private readonly IGachaInfoProvider _gachaInfoProvider;

        private string _gachaBundleId;

        /// <summary>
        /// Built on first use and cached. For example, SkinName "spring" gives
        /// ".../feature_mods/spring", and GetMultiplierViewPath then returns
        /// ".../feature_mods/spring/multiplier.object". A skin change after the first read is not
        /// picked up.
        /// </summary>
        private string GachaBundleId {
            get
            {
                if (string.IsNullOrEmpty(_gachaBundleId))
                {
                    _gachaBundleId = string.Format( "dynamic/features/bingo_modules/feature_mods/{0}", _gachaInfoProvider.SkinName);
                }

                return _gachaBundleId;
            }
        }

        public GachaPathResolver(IGachaInfoProvider gachaInfoProvider)
        {
            _gachaInfoProvider = gachaInfoProvider;
        }

        public string GetMiniGameLifeAnimationViewPath()
        {
            return GachaBundleId + "/life_anim.object";
        }

        public string GetMiniGamePromoTimerViewPath()
        {
            return GachaBundleId + "/promo_timer.object";
        }

        public string GetPreRoundBadgeViewPath()
        {
            // The '#' is part of the object name as the path is written here.
            return GachaBundleId + "/user_panel#.object";
        }

        public string GetMultiplierViewPath()
        {
            return GachaBundleId + "/multiplier.object";  
        }

        public string GetBarItemViewPath()
        {
            return GachaBundleId + "/egg_bar_item.object";
        }

        public string GetRewardAmountContainerPath()
        {
            return GachaBundleId + "/reward_amount.object";
        }

        /// <summary>
        /// Answers only for the Gacha modifier while the feature is active. It returns two scenes
        /// in priority order, the main sounds first and then the summary sounds. In every other
        /// case it gives false and null paths.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.Gacha && _gachaInfoProvider.IsActive)
            {
                paths = new[] {GachaBundleId + "/sounds.object", GachaBundleId + "/summary_sounds.object"};
                return true;
            }

            paths = null;
            return false;
        }

        /// <summary>
        /// Yields the skin bundle when active and nothing otherwise, so an inactive gacha adds no
        /// bundle to load.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_gachaInfoProvider.IsActive)
            {
                yield return GachaBundleId;
            }
        }
    }
}

/*
 * Builds the asset paths used by the big-win feature by joining a bundle id with a resource file
 * name. Bundle ids are computed once in the constructor. Most of them are per-skin external
 * bundles named from the provider's SkinName, while the badge bundle has a fixed path shared by
 * all skins. Names that depend on the win type are read from the provider's InfoModel.Type each
 * time a path is resolved, so InfoModel must be set before those resolvers run. An unmapped type
 * makes them throw ArgumentOutOfRangeException. The resolver also reports the badge bundle as its
 * mandatory bundle.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.RoomModules.BigWin.Common.Models;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    internal class BigWinPathResolver : IBigWinPathResolver, IMandatoryAssetsBundleIdsProvider
    {
        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        /// <summary>
        /// Bundle ids are fixed for the resolver's lifetime, so a change of skin name after
        /// construction is not reflected in any path.
        /// </summary>
        private readonly string _wheelBundleId;
        private readonly string _endRoundBundleId;
        private readonly string _roundSummaryBundleId;
        private readonly string _bigWinBadgeBundleId;
        private readonly string _particlesBundleId;
        private readonly string _wheelPreloaderBundleId;
        private readonly string _bigWinConfigBundleId;

        public BigWinPathResolver(IBigWinInfoProvider bigWinInfoProvider)
        {
            // Must be assigned before the GetExternalBundleId calls below, because that helper
            // reads SkinName from this provider.
            _bigWinInfoProvider = bigWinInfoProvider;
            _wheelBundleId = GetExternalBundleId("jackpot_wheel");
            _endRoundBundleId = GetExternalBundleId("end_round_elements");
            _roundSummaryBundleId = GetExternalBundleId("summary");
            // Interpolating the literal gives ".../feature_mods/big_win" with no skin segment, so
            // badge, overlay and badge sound paths are the same for every skin.
            _bigWinBadgeBundleId = $"dynamic/features/bingo_modules/feature_mods/{"big_win"}";
            _particlesBundleId = GetExternalBundleId("particle_effects");
            _wheelPreloaderBundleId = GetExternalBundleId("jackpot_win_preloader");
            _bigWinConfigBundleId = GetExternalBundleId("config");
        }

        public string ResolveBigWinAnnouncerPath()
        {
            // The resource name is derived from the current type, e.g. EpicWin gives "{end round
            // bundle}/epic_win_anim.object".
            return $"{_endRoundBundleId}/{GetResourceName(_bigWinInfoProvider.InfoModel.Type)}_anim.object";
        }

        public string ResolveBigWinSummaryPath()
        {
            return $"{_roundSummaryBundleId}/{GetResourceName(_bigWinInfoProvider.InfoModel.Type)}_summary.object";
        }

        public string ResolveBigWinJackpotSummaryPath()
        {
            return $"{_roundSummaryBundleId}/{GetResourceName(_bigWinInfoProvider.InfoModel.Type)}_jp_summary.object";
        }

        public string ResolveSummaryJackpotFlyRewardPath()
        {
            return $"{_roundSummaryBundleId}/fly_icon_jp_container.object";
        }

        public string ResolveSummaryRegularFlyRewardPath()
        {
            return $"{_roundSummaryBundleId}/fly_icon_container.object";
        }

        public string ResolveSummaryFlyRewardSparklesPath()
        {
            return $"{_roundSummaryBundleId}/reward_sparkles.object";
        }

        public string ResolveBigWinJackpotWheelPath()
        {
            // Only GloriousWin and RoyalWin have a wheel, e.g. RoyalWin gives "{wheel
            // bundle}/royal_wheel.object"; any other current type throws.
            return $"{_wheelBundleId}/{GetWheelResourceName()}.object";
        }

        public string ResolveJackpotWheelWinPopupPath()
        {
            return $"{_wheelBundleId}/win_popup.object";
        }
        public string ResolveJackpotWheelGrandWinPopupPath()
        {
            return $"{_wheelBundleId}/jackpot_win_popup.object";
        }

        public string ResolveJackpotWheelPreloaderViewPath()
        {
            // Uses the same "_anim" naming as the announcer path, but looks it up in the preloader
            // bundle.
            return $"{_wheelPreloaderBundleId}/{GetResourceName(_bigWinInfoProvider.InfoModel.Type)}_anim.object";
        }

        public string ResolveJackpotWheelPreloaderFireworksViewPath()
        {
            // The particle name comes from the wheel name, so this also throws for types other
            // than GloriousWin and RoyalWin.
            return $"{_particlesBundleId}/{GetWheelResourceName()}_particles.object";
        }

        /// <summary>
        /// Takes the type as an argument rather than reading InfoModel, so a badge can be resolved
        /// for any of the four mapped types.
        /// </summary>
        public string ResolveBuyCardBadgePath(BigWinType type)
        {
            return $"{_bigWinBadgeBundleId}/{GetResourceName(type)}.object";
        }

        public string ResolveCardOverlayPath()
        {
            return $"{_bigWinBadgeBundleId}/card_overlay.object";
        }

        public string ResolveConfigPath()
        {
            return $"{_bigWinConfigBundleId}/config.json";
        }

        /// <summary>
        /// Returns two paths, one from the per-skin preloader bundle and one from the shared badge
        /// bundle; BigWinSoundPlayer creates one player for each entry.
        /// </summary>
        public IReadOnlyList<string> ResolveSoundPaths()
        {
            return new[]
            {
                $"{_wheelPreloaderBundleId}/sounds.object", 
                $"{_bigWinBadgeBundleId}/sound.object"
            };
        }

        /// <summary>
        /// Only the shared badge bundle is reported; the per-skin external bundles are not listed
        /// here.
        /// </summary>
        public IEnumerable<string> GetMandatoryBundleIds()
        {
            yield return _bigWinBadgeBundleId;
        }

        private string GetExternalBundleId(string bundleName)
        {
            // For a skin named "classic" and bundleName "summary" this gives
            // "dynamic/features/bingo_modules/feature_mods/classic_external/summary".
            return $"dynamic/features/bingo_modules/feature_mods/{_bigWinInfoProvider.SkinName}_external/{bundleName}";
        }

        private string GetWheelResourceName()
        {
            var type = _bigWinInfoProvider.InfoModel.Type;

            switch (type)
            {
                case BigWinType.GloriousWin:
                    return "glorious_wheel";
                case BigWinType.RoyalWin:
                    return "royal_wheel";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Static and driven only by its argument; it maps four types to file-name stems and throws
        /// for anything else.
        /// </summary>
        private static string GetResourceName(BigWinType bigWinType)
        {            
            switch (bigWinType)
            {
                case BigWinType.BigWin:
                    return "big_win";
                case BigWinType.EpicWin:
                    return "epic_win";
                case BigWinType.GloriousWin:
                    return "glorious_win";
                case BigWinType.RoyalWin:
                    return "royal_win";
                default:
                    throw new ArgumentOutOfRangeException(nameof(bigWinType), bigWinType, null);
            }
        }       
    }
}

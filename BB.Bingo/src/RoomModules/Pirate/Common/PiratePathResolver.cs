/*
 * Builds asset paths for the Pirate module from two bundle ids derived from the skin name: a main
 * bundle and an external minigame bundle. Each getter appends a fixed file name to one of them.
 * The minigame view paths also embed the previous tier taken from the round model. The info
 * provider must already hold its info model before any path is requested, since the skin name is
 * read from it.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.RoomModules.Pirate.Common.Models;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    internal class PiratePathResolver : IPiratePathResolver
    {
        private readonly IPirateInfoProvider _infoProvider;
        private string _mainBundleId;
        private string _minigameBundleId;

        public PiratePathResolver(IPirateInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Built on first use and cached, so a later skin change is not picked up. With skin abc
        /// this yields dynamic/features/bingo_modules/feature_mods/abc.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}");

        /// <summary>
        /// Cached the same way; skin abc gives
        /// dynamic/features/bingo_modules/feature_mods/abc_external/minigame.
        /// </summary>
        private string MinigameBundleId => _minigameBundleId ?? (_minigameBundleId =
            $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}_external/minigame");

        public string[] GetSoundsPaths()
        {
            return new[]
            {
                $"{MainBundleId}/sounds.object",
                $"{MinigameBundleId}/sounds.object"
            };
        }

        public string GetBarrelCardProgressPath()
        {
            return $"{MainBundleId}/item_barrel#.object";
        }

        public string GetFeatureBarPath()
        {
            return $"{MainBundleId}/bombs_bar#.object";
        }

        public string GetPowerUpBarEffectPath()
        {
            return $"{MainBundleId}/powerup_effect#.object";
        }

        public string GetPowerUpCardEffectPath()
        {
            return $"{MainBundleId}/power_up_in_round#.object";
        }

        public string ResolveConfigPath()
        {
            return $"{MainBundleId}/config.json";
        }

        public string GetProgressSummaryViewPath()
        {
            return $"{MainBundleId}/item_summary.object";
        }

        public string GetMiniGameSmallWinStateViewPath()
        {
            // TierOld is read on every call and not cached, so TierOld 2 gives
            // small_win_item_summary_2.object inside the minigame bundle.
            return $"{MinigameBundleId}/small_win_item_summary_{_infoProvider.RoundModel.TierOld}.object";
        }

        public string GetMiniGameTierCompletionStateViewPath()
        {
            return $"{MinigameBundleId}/big_win_item_summary_{_infoProvider.RoundModel.TierOld}.object";
        }

        public string GetSummaryRewardBoxViewPath()
        {
            return $"{MinigameBundleId}/reward_scene.object";
        }

        public string GetRewardExplosionViewPath()
        {
            return $"{MinigameBundleId}/reward_explosion.object";
        }

        public string ResolveMiniGameViewPath()
        {
            return $"{MinigameBundleId}/minigame_{_infoProvider.RoundModel.TierOld}.object";
        }

        public string ResolveMapPieceViewPath()
        {
            return $"{MinigameBundleId}/map_piece.object";
        }

        public string ResolveMiniGameConfigPath()
        {
            return $"{MinigameBundleId}/config.json";
        }

        /// <summary>
        /// Maps each barrel type to its file-name suffix; any value other than Regular, Super or
        /// Fake throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetSuperSuffix(PirateBarrelType barrelType)
        {
            switch (barrelType)
            {
                case PirateBarrelType.Regular:
                    return "_normal";
                case PirateBarrelType.Super:
                    return "_super";
                case PirateBarrelType.Fake:
                    return "_fake";
                default:
                    throw new ArgumentOutOfRangeException(nameof(barrelType), barrelType, barrelType.ToString());
            }
        }

        /// <summary>
        /// Unlike the enum overload, a false flag adds no suffix at all rather than _normal.
        /// </summary>
        public string GetSuperSuffix(bool isSuper)
        {
            if (!isSuper)
            {
                return string.Empty;
            }

            return "_super";
        }

        /// <summary>
        /// Iterator that yields the main id first, then the minigame id; enumerating it builds and
        /// caches both ids.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            yield return MainBundleId;
            yield return MinigameBundleId;
        }
    }
}

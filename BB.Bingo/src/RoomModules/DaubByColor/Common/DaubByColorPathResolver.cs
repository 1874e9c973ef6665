/*
 * Builds asset bundle ids and object paths for this mode from the skin name, and serves them to
 * mod idle, mod sound and mode-specific callers. There are three bundles: a main bundle named
 * after the skin, plus config and bingo_mod bundles under "{skin}_external". Each bundle id is
 * built on first use and then cached. Modifier-specific assets are chosen by the modifier's
 * position in DaubByColorConstants.DaubByColorModifiers.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Utils;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal class DaubByColorPathResolver : IModIdlePathResolver, IModSoundPathResolver, IDaubByColorPathResolver
    {
        private readonly IDaubByColorInfoProvider _daubByColorInfoProvider;

        /// <summary>
        /// These three cache fields are filled lazily. The skin name is read only once, on the
        /// first access to each bundle id.
        /// </summary>
        private string _mainBundleId;
        private string _configBundleId;
        private string _modBundleId;
        public DaubByColorPathResolver(IDaubByColorInfoProvider daubByColorInfoProvider)
        {
            _daubByColorInfoProvider = daubByColorInfoProvider;
        }

        /// <summary>
        /// Example: with skin "abc", this is ".../feature_mods/abc", and the other two bundles are
        /// ".../abc_external/config" and ".../abc_external/bingo_mod".
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId =
            $"dynamic/features/bingo_modules/feature_mods/{_daubByColorInfoProvider.SkinName}");

        private string ConfigBundleId => _configBundleId ?? (_configBundleId =
            $"dynamic/features/bingo_modules/feature_mods/{_daubByColorInfoProvider.SkinName}_external/config");

        private string ModBundleId => _modBundleId ?? (_modBundleId =
            $"dynamic/features/bingo_modules/feature_mods/{_daubByColorInfoProvider.SkinName}_external/bingo_mod");

        public string ResolveRoundSideBarViewPath()
        {
            return $"{MainBundleId}/round_progress#@.object";
        }

        public string ResolveDaubAnimViewPath()
        {
            return $"{MainBundleId}/daub_anim.object";
        }

        public string ResolveFlyDaubViewPath(int itemId)
        {
            return $"{MainBundleId}/item_idle_fly_{itemId}.object";
        }

        public string ResolveFlyEffectViewPath(BingoModifiers modifier)
        {
            // The index is the modifier's position in the constants array. DaubByColorCross is at
            // position 2, so the path is "{main}/idle_mod_fly_2.object".
            var index = DaubByColorConstants.DaubByColorModifiers.IndexOf(modifier);
            return $"{MainBundleId}/idle_mod_fly_{index}.object";
        }

        public string ResolveFlyEffectTreasureViewPath()
        {
            return $"{MainBundleId}/idle_chest_fly.object";
        }

        public string ResolveTileEffectAnimViewPath()
        {
            return $"{MainBundleId}/daub_anim_tooltip.object";
        }

        public string ResolveEffectAnimViewPath()
        {
            // Effect, affected-cell and part animations come from the bingo_mod bundle, not from
            // the main skin bundle.
            return $"{ModBundleId}/effect_anim.object";
        }

        public string ResolveAffectedDaubAnimViewPath()
        {
            return $"{ModBundleId}/effect_cell.object";
        }

        public string ResolveCrazyEffectPartViewPath()
        {
            return $"{ModBundleId}/part.object";
        }

        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/config.json";
        }

        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            // All three bundles are reported as optional bundle ids.
            return new[] { MainBundleId, ConfigBundleId, ModBundleId };
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            // The idle asset comes from the bingo_mod bundle. DaubByColorLineStrike is at position
            // 3, so it resolves to "{mod}/item_idle_3.object".
            return TryGetFormattedPath("item_idle_{0}.object", mod, out path);
        }

        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            var index = DaubByColorConstants.DaubByColorModifiers.IndexOf(mod);
            // A modifier that is not in the constants array gives a negative index. The method
            // then returns false with a null path, so that modifier gets no idle path here.
            if (index >= 0)
            {
                path = ModBundleId + "/" + string.Format(objectPattern, index);
                return true;
            }

            path = null;

            return false;
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            // Only the base DaubByColor modifier has a sound scene, which is a single-entry array
            // from the main bundle. The other modifiers in this mode get no sounds from this
            // resolver.
            if (mod == BingoModifiers.DaubByColor)
            {
                paths = new[] { $"{MainBundleId}/sounds.object" };
                return true;
            }
            paths = null;

            return false;
        }
    }
}

/*
 * Builds asset and bundle paths for the four meta challenge item tiers and the pre-round widgets.
 * Each path is rooted in the feature mods folder for the current challenge id. The resolver
 * answers only while the info provider reports an active module. For any other modifier, or when
 * the module is inactive, the Try methods return false with a null path, so resolvers for other
 * features can answer instead. Every path is built from the provider's InfoModel, so the provider
 * must have collected data before paths are requested.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Features.MetaChallenge.Common;
using BB.Utils;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal class MetaChallengePathResolver :
        IModIdlePathResolver,
        IModPickPathResolver,
        IModSoundPathResolver,
        IModSummaryPathResolver,
        IOptionalAssetsBundleIdsProvider,
        IMetaChallengePathResolver
    {
        private readonly IMetaChallengeResourcesPathResolver _metaChallengeResourcesPathResolver;
        private readonly IMetaChallengeModuleInfoProvider _metaChallengeModuleInfoProvider;

        /// <summary>
        /// Built on first use and then cached, so it keeps the challenge id that was current at
        /// that moment. A later change of InfoModel does not change it.
        /// </summary>
        private string _preRoundBundleId;
        private string PreRoundBundleId =>
            _preRoundBundleId ??
            (_preRoundBundleId =
                $"dynamic/features/meta_challenge/{_metaChallengeModuleInfoProvider.InfoModel.MetaChallengeId}/main/pre_round_elements");

        public MetaChallengePathResolver(
            IMetaChallengeResourcesPathResolver metaChallengeResourcesPathResolver,
            IMetaChallengeModuleInfoProvider metaChallengeModuleInfoProvider)
        {
            _metaChallengeResourcesPathResolver = metaChallengeResourcesPathResolver;
            _metaChallengeModuleInfoProvider = metaChallengeModuleInfoProvider;
        }

        /// <summary>
        /// Tiers map to indices 0 to 3 in order Normal, Big, Super, Mega. For example,
        /// MetaChallengeBig resolves to the mods path followed by "item_idle_1.object".
        /// </summary>
        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            if (_metaChallengeModuleInfoProvider.IsActive)
            {
                switch (mod)
                {
                    case BingoModifiers.MetaChallengeNormal:
                        path = GetFeatureModFullPath($"item_idle_{0}.object");
                        return true;
                    case BingoModifiers.MetaChallengeBig:
                        path = GetFeatureModFullPath($"item_idle_{1}.object");
                        return true;
                    case BingoModifiers.MetaChallengeSuper:
                        path = GetFeatureModFullPath($"item_idle_{2}.object");
                        return true;
                    case BingoModifiers.MetaChallengeMega:
                        path = GetFeatureModFullPath($"item_idle_{3}.object");
                        return true;
                }
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Uses the same tier-to-index mapping as the idle path. Mega, for example, gives
        /// "item_pick_3.object" under the mods path.
        /// </summary>
        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            if (_metaChallengeModuleInfoProvider.IsActive)
            {
                switch (mod)
                {
                    case BingoModifiers.MetaChallengeNormal:
                        path = GetFeatureModFullPath($"item_pick_{0}.object");
                        return true;
                    case BingoModifiers.MetaChallengeBig:
                        path = GetFeatureModFullPath($"item_pick_{1}.object");
                        return true;
                    case BingoModifiers.MetaChallengeSuper:
                        path = GetFeatureModFullPath($"item_pick_{2}.object");
                        return true;
                    case BingoModifiers.MetaChallengeMega:
                        path = GetFeatureModFullPath($"item_pick_{3}.object");
                        return true;
                }
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Returns a one-element array: one sound scene per tier, such as "sounds_2.object" for
        /// Super. No fallback scenes are listed.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (_metaChallengeModuleInfoProvider.IsActive)
            {
                switch (mod)
                {
                    case BingoModifiers.MetaChallengeNormal:
                        paths = new[] { GetFeatureModFullPath($"sounds_{0}.object") };
                        return true;
                    case BingoModifiers.MetaChallengeBig:
                        paths = new[] { GetFeatureModFullPath($"sounds_{1}.object") };
                        return true;
                    case BingoModifiers.MetaChallengeSuper:
                        paths = new[] { GetFeatureModFullPath($"sounds_{2}.object") };
                        return true;
                    case BingoModifiers.MetaChallengeMega:
                        paths = new[] { GetFeatureModFullPath($"sounds_{3}.object") };
                        return true;
                }
            }

            paths = null;
            return false;
        }

        /// <summary>
        /// All four tiers share one summary asset. The tier is checked before the active flag, but
        /// the result is the same as in the other resolvers: false with a null path unless both
        /// checks hold.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            if (mod.In(BingoModifiers.MetaChallengeNormal, BingoModifiers.MetaChallengeBig, BingoModifiers.MetaChallengeSuper, BingoModifiers.MetaChallengeMega))
            {
                if (_metaChallengeModuleInfoProvider.IsActive)
                {
                    path = GetFeatureModFullPath("item_summary.object");
                    return true;
                }
            }

            path = null;
            return false;
        }

        /// <summary>
        /// This is an iterator, so IsActive is checked when the caller enumerates, not when the
        /// method is called. An inactive module yields an empty sequence.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_metaChallengeModuleInfoProvider.IsActive)
            {
                // The content node key of the mods folder is the bundle that holds the item,
                // sound, summary and bff widget assets.
                var bundleId = _metaChallengeResourcesPathResolver.GetFeaturesModsPath(_metaChallengeModuleInfoProvider
                    .InfoModel.MetaChallengeId).GetContentNodeKey();
                yield return bundleId;
                // The second bundle holds the pre-round top widget, whose path is built from
                // PreRoundBundleId rather than from the mods folder.
                yield return PreRoundBundleId;
            }
        }

        /// <summary>
        /// Unlike the Try methods, this does not check IsActive. It dereferences InfoModel
        /// directly, so callers must use it only while the module is active.
        /// </summary>
        public string GetPreRoundBffWidgetPath()
        {
            return GetFeatureModFullPath("bff_widget#.object");
        }

        /// <summary>
        /// Joined to the cached pre-round bundle id with an explicit slash. Feature mod paths are
        /// instead appended to the mods path with no separator added.
        /// </summary>
        public string GetPreRoundTopWidgetPath()
        {
            return $"{PreRoundBundleId}/progress_bar#.object";
        }

        /// <summary>
        /// Simple concatenation. If the mods path is P, "item_summary.object" becomes P followed by
        /// that file name, so any separator must already be part of P.
        /// </summary>
        private string GetFeatureModFullPath(string modPath)
        {
            return
                $"{_metaChallengeResourcesPathResolver.GetFeaturesModsPath(_metaChallengeModuleInfoProvider.InfoModel.MetaChallengeId)}{modPath}";
        }
    }
}

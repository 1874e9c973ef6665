/*
 * Builds bundle-relative asset paths for the blast feature. These cover the modifier idle, pick
 * and sound objects, a shared summary object, the item view, the config file and the pre-round UI
 * elements. Both bundle ids come from the skin name in the info provider's model. Each resolver
 * method and the optional bundle list give a path only while the provider is active. The plain
 * getters read the bundle ids directly, so InfoModel must already be set when they are first used.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.Blast.Common
{
    internal class BlastPathResolver : IModIdlePathResolver,
        IModPickPathResolver,
        IModSoundPathResolver,
        IModSummaryPathResolver,
        IBlastPathResolver,
        IOptionalAssetsBundleIdsProvider
    {
        private readonly IBlastInfoProvider _blastInfoProvider;
        private string _mainBundleId;
        private string _preRoundBundleId;

        public BlastPathResolver(IBlastInfoProvider blastInfoProvider)
        {
            _blastInfoProvider = blastInfoProvider;
        }

        /// <summary>
        /// Each id is built on first access and then cached. A later change of skin name does not
        /// alter the id.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/blast/themes/{_blastInfoProvider.InfoModel.SkinName}/bingo_mod");
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/blast/themes/{_blastInfoProvider.InfoModel.SkinName}/pre_round_elements");

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            if (_blastInfoProvider.IsActive)
            {
                // The doubled braces leave a literal {0} for string.Format. For example, BlastBig
                // produces MainBundleId + "/item_idle_1.object".
                return TryGetFormattedPath($"item_idle_{{0}}.object", mod, out path);
            }

            path = null;
            return false;
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            if (_blastInfoProvider.IsActive)
            {
                return TryGetFormattedPath($"item_pick_{{0}}.object", mod, out path);
            }

            path = null;
            return false;
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            // Only one sounds scene is returned. If the modifier is not a blast modifier,
            // TryGetFormattedPath fails and paths stays null.
            if (_blastInfoProvider.IsActive && TryGetFormattedPath($"sounds_{{0}}.object", mod, out var path))
            {
                paths = new[] { path };
                return true;
            }

            paths = null;
            return false;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            // All four blast modifiers share the same summary object, so no index is put into the
            // path here.
            if (_blastInfoProvider.IsActive && mod.In(BingoModifiers.BlastNormal,
                    BingoModifiers.BlastBig,
                    BingoModifiers.BlastSuper,
                    BingoModifiers.BlastMega)
            )
            {
                path = GetFeatureModFullPath($"item_summary.object");
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// This is an iterator, so the IsActive check runs when the sequence is enumerated, not
        /// when the method is called. An inactive provider yields an empty sequence.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_blastInfoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PreRoundBundleId;
            }
        }

        /// <summary>
        /// These getters do not check IsActive. Calling them first, before InfoModel is set, fails
        /// while the bundle id is being built.
        /// </summary>
        public string GetItemViewPath() => $"{MainBundleId}/item.object";
        public string GetBuyCardsIndicatorPath() => $"{PreRoundBundleId}/buy_cards_blast_indicator.object";
        public string GetBuyCardsIndicatorHolderPath() => $"{PreRoundBundleId}/buy_cards_blast_pa_over#.object";
        public string GetStartMiniGameBadgeViewPath() => $"{PreRoundBundleId}/minigame_btn#.object";
        public string GetStartMiniGameBadgeContainerViewPath() => $"{PreRoundBundleId}/minigame_btn_over#.object";

        public string ResolveConfigPath()
        {
            return MainBundleId + "/config.json";
        }

        /// <summary>
        /// Maps each blast modifier to an index in the order Normal 0, Big 1, Super 2, Mega 3. The
        /// index is formatted into the pattern, and the result is placed under the main bundle.
        /// </summary>
        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            switch (mod)
            {
                case BingoModifiers.BlastNormal:
                    path = GetFeatureModFullPath(string.Format(objectPattern, 0));
                    return true;

                case BingoModifiers.BlastBig:
                    path = GetFeatureModFullPath(string.Format(objectPattern, 1));
                    return true;

                case BingoModifiers.BlastSuper:
                    path = GetFeatureModFullPath(string.Format(objectPattern, 2));
                    return true;

                case BingoModifiers.BlastMega:
                    path = GetFeatureModFullPath(string.Format(objectPattern, 3));
                    return true;

                // Any other modifier gives false with a null path, which lets callers fall back to
                // other resolvers.
                default:
                    path = null;
                    return false;
            }
        }
        private string GetFeatureModFullPath(string modPath) => $"{MainBundleId}/{modPath}";
    }
}

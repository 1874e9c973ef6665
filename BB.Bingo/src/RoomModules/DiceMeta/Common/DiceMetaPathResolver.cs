/*
 * Builds asset paths for the dice meta-challenge module. Paths come from three bundle roots keyed
 * by the provider's SkinName. It answers the room's idle, pick, sound and summary mod lookups only
 * for modifiers in the challenge's list, and only while the module is active. A modifier's
 * position in MetaChallengeModifiers picks its numbered asset. The same three bundle ids are
 * offered as optional bundles to load. Bundle ids are built on first use and cached, so the
 * SkinName read at that moment is the one used for the instance's lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    internal class DiceMetaPathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver,
        IModSummaryPathResolver, IOptionalAssetsBundleIdsProvider, IDiceMetaPathResolver
    {
        private const string BuyCardTicketsIndicatorObject = "buy_cards_tickets_indicator.object";
        private const string BuyCardTicketsIndicatorHolderObject = "buy_cards_tickets_ph#.object";
        private readonly IDiceMetaModuleInfoProvider _moduleInfoProvider;
        private string _mainBundleId;
        private string _preRoundBundleId;
        private string _modsBundleId;

        public DiceMetaPathResolver(IDiceMetaModuleInfoProvider moduleInfoProvider)
        {
            _moduleInfoProvider = moduleInfoProvider;
        }

        /// <summary>
        /// Built once on first access. With SkinName "7" this yields
        /// "dynamic/features/bingo_modules/dice_meta/7/dice_meta".
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId =
                                           $"dynamic/features/bingo_modules/dice_meta/{_moduleInfoProvider.SkinName}/dice_meta");

        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId =
                                               $"dynamic/features/bingo_modules/dice_meta/{_moduleInfoProvider.SkinName}/dice_meta_external/pre_round_elements");
        
        /// <summary>
        /// This root already ends with "/", so callers append file names directly instead of going
        /// through a helper that adds a separator.
        /// </summary>
        private string ModsBundleId => _modsBundleId ?? (_modsBundleId =
                                               $"dynamic/features/meta_challenge/{_moduleInfoProvider.SkinName}/main/bingo_mod/");

        public string ResolvePreRoundBffWidgetPath() => ModsBundleId + "bff_widget#.object";

        public string ResolveBuyCardsTicketsIndicatorPath() => AppendToPreRoundPath(BuyCardTicketsIndicatorObject);

        public string ResolveBuyCardsTicketsIndicatorHolderPath() => AppendToPreRoundPath(BuyCardTicketsIndicatorHolderObject);

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            // The asset index is the modifier's position in the challenge list. If the modifier is
            // second in the list and SkinName is "7", the path is
            // ".../dice_meta/7/dice_meta/item_idle_1.object".
            path = CheckModAndModuleActive(mod)
                ? AppendToMainBundlePath($"item_idle_{_moduleInfoProvider.MetaChallengeModifiers.IndexOf(mod)}.object")
                : null;
            // path is null whenever the check fails, so this returns false exactly when the
            // modifier was rejected.
            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            path = CheckModAndModuleActive(mod)
                ? AppendToMainBundlePath($"item_pick_{_moduleInfoProvider.MetaChallengeModifiers.IndexOf(mod)}.object")
                : null;
            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            // Paths are ordered with the shared "sounds.object" first and the modifier-specific
            // numbered scene second.
            paths = CheckModAndModuleActive(mod)
                ? new[]
                {
                    AppendToMainBundlePath("sounds.object"),
                    AppendToMainBundlePath($"sounds_{_moduleInfoProvider.MetaChallengeModifiers.IndexOf(mod)}.object")
                }
                : null;
            return paths != null;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            // Unlike idle and pick, every accepted modifier gets the same summary asset.
            path = CheckModAndModuleActive(mod) ? AppendToMainBundlePath("item_summary.object") : null;
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// This is an iterator, so IsActive is read when the result is enumerated, not when the
        /// method is called. An inactive module yields an empty sequence.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_moduleInfoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PreRoundBundleId;
                yield return ModsBundleId;
            }
        }

        /// <summary>
        /// The modifier must be in the challenge's list and the module must be active; either
        /// condition alone is not enough.
        /// </summary>
        private bool CheckModAndModuleActive(BingoModifiers mod) =>
            _moduleInfoProvider.MetaChallengeModifiers.Contains(mod) && _moduleInfoProvider.IsActive;

        private string AppendToPreRoundPath(string modPath) => PreRoundBundleId + "/" + modPath;

        private string AppendToMainBundlePath(string modPath) => MainBundleId + "/" + modPath;
    }
}

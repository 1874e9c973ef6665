/*
 * Builds PickCrab asset paths under two theme bundles named after the skin: one holds the
 * per-modifier item, sound and summary objects, the other holds pre-round elements. A modifier
 * path is formed by putting the modifier's position in a fixed list into an object name pattern.
 * It resolves only while the info provider is active and the modifier is one of the PickCrab ones.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal class PickCrabPathResolver : IPickCrabPathResolver
    {
        /// <summary>
        /// Order matters here, because a modifier's index in this array is the number written into
        /// its object names, from 0 for normal up to 3 for mega.
        /// </summary>
        private static readonly BingoModifiers[] Modifiers = { BingoModifiers.PickCrabNormal, BingoModifiers.PickCrabBig, BingoModifiers.PickCrabSuper, BingoModifiers.PickCrabMega };

        private readonly IPickCrabInfoProvider _pickCrabInfoProvider;

        private string _mainBundleId;
        private string _preRoundBundleId;

        public PickCrabPathResolver(IPickCrabInfoProvider pickCrabInfoProvider)
        {
            _pickCrabInfoProvider = pickCrabInfoProvider;
        }

        /// <summary>
        /// The id is built on first access and then kept, so the skin name read at that moment is
        /// used for every later path.
        /// </summary>
        private string MainBundleId => _mainBundleId ??= $"dynamic/features/pick_crab/themes/{_pickCrabInfoProvider.SkinName}/bingo_mod";
        
        private string PreRoundBundleId =>
            _preRoundBundleId ??= $"dynamic/features/pick_crab/themes/{_pickCrabInfoProvider.SkinName}/pre_round_elements";
        
        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] {MainBundleId, PreRoundBundleId};
        
        public string GetBuyCardsIndicatorHolderPath() => AppendToPreRoundBundlePath("buy_cards_gems_pa_over#.object");
        
        public string GetBuyCardsIndicatorPath() => AppendToPreRoundBundlePath("buy_cards_gems_indicator.object");
        
        public string GetPreRoundBalanceWidgetViewPath() => AppendToPreRoundBundlePath("bff_widget#.object");

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path) =>
            TryGetFormattedPath("item_idle_{0}.object", mod, out path);

        public bool TryResolveModPickPath(BingoModifiers mod, out string path) =>
            TryGetFormattedPath("item_pick_{0}.object", mod, out path);

        /// <summary>
        /// Yields a single-element array on success, or null with false when the modifier does not
        /// resolve.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;

            if (TryGetFormattedPath("sounds_{0}.object", mod, out var path))
            {
                paths = new[] { path };
            }

            return paths != null;
        }

        /// <summary>
        /// The pattern has no placeholder, so every PickCrab modifier maps to the same summary
        /// object. Any other modifier still fails.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path) =>
            TryGetFormattedPath("item_summary.object", mod, out path);

        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_pickCrabInfoProvider.IsActive)
            {
                path = null;
                return false;
            }
            
            // For example, PickCrabBig gives index 1, so its idle path becomes
            // .../themes/{skin}/bingo_mod/item_idle_1.object. A modifier outside the list fails
            // the check below and gets no path.
            var index = Modifiers.IndexOf(mod);

            if (index >= 0)
            {
                path = AppendToMainBundlePath(string.Format(objectPattern, index));
                return true;
            }

            path = null;
            return false;
        }

        private string AppendToMainBundlePath(string modPath)
        {
            return $"{MainBundleId}/{modPath}";
        }
        
        private string AppendToPreRoundBundlePath(string modPath) =>
            $"{PreRoundBundleId}/{modPath}";
    }
}

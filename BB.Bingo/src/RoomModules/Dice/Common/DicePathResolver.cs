/*
 * Builds asset paths for the dice module from the active skin. Two bundle ids are derived from the
 * provider's SkinName and cached on first use. Every object path sits under the bingo_mod bundle
 * except the top widget, which lives in pre_round_elements. Modifier-specific paths take the
 * modifier's position in DiceModifiers as their number. All Try methods return false with a null
 * path while the provider is inactive or the modifier is not a dice modifier.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;
using Ioc;

namespace BB.Bingo.RoomModules.Dice.Common
{
    [Injectable(typeof(IModIdlePathResolver))]
    [Injectable(typeof(IModPickPathResolver))]
    [Injectable(typeof(IModSoundPathResolver))]
    [Injectable(typeof(IModSummaryPathResolver))]
    [Injectable(typeof(IDicePathResolver))]
    [Injectable(typeof(IOptionalAssetsBundleIdsProvider))]
    [InjectableUsingConstructor(true)]
    internal class DicePathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver, IDicePathResolver, IModSummaryPathResolver, IOptionalAssetsBundleIdsProvider
    {
        /// <summary>
        /// The order defines each modifier's number in file names: DiceNormal 0, DiceBig 1,
        /// DiceSuper 2, DiceMega 3.
        /// </summary>
        private static readonly BingoModifiers[] DiceModifiers = { BingoModifiers.DiceNormal, BingoModifiers.DiceBig, BingoModifiers.DiceSuper, BingoModifiers.DiceMega };

        private const string BuyCardTicketsIndicatorObject = "buy_cards_tickets_indicator.object";
        private const string BuyCardTicketsIndicatorHolderObject = "buy_cards_tickets_ph#.object";
        private const string BffWidgetObject = "bff_widget#.object";
        private const string TopWidgetObject = "progress_bar#.object";
        private const string DiceRollObject = "dice_roll.object";
        private const string DoubleDiceRollObject = "double_dice_roll.object";

        private readonly IDiceInfoProvider _diceInfoProvider;

        private string _mainBundleId;
        /// <summary>
        /// Computed once and cached, so a later SkinName change is not picked up. The first read
        /// must come after the provider is active, because SkinName dereferences InfoModel.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/dice/themes/{_diceInfoProvider.SkinName}/bingo_mod");

        private string _preRoundBundleId;
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/dice/themes/{_diceInfoProvider.SkinName}/pre_round_elements");

        public DicePathResolver(IDiceInfoProvider diceInfoProvider)
        {
            _diceInfoProvider = diceInfoProvider;
        }

        public string ResolvePreRoundWidgetPath() => AppendToPreRoundPath(BffWidgetObject);
        public string ResolveBuyCardsIndicatorPath() => AppendToPreRoundPath(BuyCardTicketsIndicatorObject);
        public string ResolveBuyCardsIndicatorHolderPath() => AppendToPreRoundPath(BuyCardTicketsIndicatorHolderObject);
        public string ResolveDiceFlyingViewPath() => AppendToPreRoundPath(DiceRollObject);
        public string ResolveDoubleDiceFlyingViewPath() => AppendToPreRoundPath(DoubleDiceRollObject);


        /// <summary>
        /// This is the only path built from PreRoundBundleId.
        /// </summary>
        public string ResolvePreRoundTopWidgetPath() => $"{PreRoundBundleId}/{TopWidgetObject}";

        public string ResolveConfigPath() => $"{MainBundleId}/config.json";

        /// <summary>
        /// Lazy iterator: activity is checked when the sequence is enumerated, and the sequence is
        /// empty while inactive.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_diceInfoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PreRoundBundleId;
            }
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_idle_{0}.object", mod, out path);
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_pick_{0}.object", mod, out path);
        }

        /// <summary>
        /// Both paths are produced only for a dice modifier. They are ordered with the shared
        /// sounds.object first and the modifier's own scene second, e.g. DiceBig gives
        /// ".../bingo_mod/sounds.object" then ".../bingo_mod/sounds_1.object".
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;
            if (TryGetFormattedPath("sounds_{0}.object", mod, out var modSoundPath))
            {
                paths = new[] { AppendToPreRoundPath("sounds.object"), modSoundPath };
            }
            return paths != null;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            // The pattern has no placeholder, so every dice modifier resolves to the same
            // item_summary.object.
            return TryGetFormattedPath("item_summary.object", mod, out path);
        }

        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_diceInfoProvider.IsActive)
            {
                path = null;
                return false;
            }

            // The modifier's array position fills the pattern, e.g. DiceSuper gives 2, so
            // "item_idle_{0}.object" becomes
            // "dynamic/features/dice/themes/{skin}/bingo_mod/item_idle_2.object".
            var index = DiceModifiers.IndexOf(mod);
            if (index >= 0)
            {
                path = AppendToPreRoundPath(string.Format(objectPattern, index));
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Prefixes the object name with MainBundleId, the bingo_mod bundle, not PreRoundBundleId.
        /// </summary>
        private string AppendToPreRoundPath(string modPath) => $"{MainBundleId}/{modPath}";
    }
}

/*
 * Builds asset bundle ids and object paths for the Pick Pack theme named by the info provider's
 * skin name. Bundle ids are built on first use and cached. Pre-round widget paths sit under the
 * pre_round_elements bundle, and modifier paths sit under the bingo_mod bundle. Every modifier
 * lookup goes through TryGetFormattedPath, which fails while the provider is inactive or for any
 * modifier outside the four Pick Pack ones.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BB.Controllers;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.PickPack.Common
{
    [UsedImplicitly]
    internal class PickPackPathResolver : IPickPackPathResolver
    {
        private readonly IPickPackInfoProvider _pickPackInfoProvider;

        private string _mainBundleId;
        private string _preRoundBundleId;

        public PickPackPathResolver(IPickPackInfoProvider pickPackInfoProvider)
        {
            _pickPackInfoProvider = pickPackInfoProvider;
        }

        /// <summary>
        /// The id is cached after the first read, so a later change of skin name does not alter it;
        /// SkinName needs InfoModel to be set by then.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/pick_a_pack/main/themes/{_pickPackInfoProvider.SkinName}/bingo_mod");

        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/pick_a_pack/main/themes/{_pickPackInfoProvider.SkinName}/pre_round_elements");

        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[]
            {
                MainBundleId,
                PreRoundBundleId
            };
        }

        public string GetBuyCardsIndicatorPath() => $"{PreRoundBundleId}/buy_cards_tickets_indicator.object";

        public string GetBuyCardsIndicatorHolderPath() => $"{PreRoundBundleId}/buy_cards_tickets_ph#.object";

        public string GetPreRoundBalanceWidgetViewPath() => $"{PreRoundBundleId}/bff_widget#.object";

        #region Implementation of IModIdlePathResolver

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_idle_{0}.object", mod, out path);
        }

        #endregion

        #region Implementation of IModPickPathResolver

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        { 
            return TryGetFormattedPath("item_pick_{0}.object", mod, out path);
        }

        #endregion

        #region Implementation of IModSoundPathResolver

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;
            // Both paths are set only on success: the shared sounds.object of the main bundle
            // comes first, then the modifier's own sounds_{index} object.
            if (TryGetFormattedPath("sounds_{0}.object", mod, out string modPath))
            {
                paths = new[]
                {
                    AppendToPreRoundPath("sounds.object"),
                    modPath
                };
            }

            return paths != null;
        }

        #endregion

        #region Implementation of IModSummaryPathResolver

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            // The pattern has no placeholder, so every Pick Pack modifier resolves to the same
            // item_summary.object; the modifier only decides success.
            return TryGetFormattedPath("item_summary.object", mod, out path);
        }

        #endregion

        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_pickPackInfoProvider.IsActive)
            {
                path = null;
                return false;
            }

            // The position in Modifiers is the asset index. For example, PickPackBig gives 1, so
            // the idle pattern yields {MainBundleId}/item_idle_1.object, while a modifier not in
            // the array gives -1 and fails.
            var index = Modifiers.IndexOf(mod);
            if (index >= 0)
            {
                path = AppendToPreRoundPath(string.Format(objectPattern, index));
                return true;
            }

            path = null;
            return false;
        }

        private string AppendToPreRoundPath(string modPath) => $"{MainBundleId}/{modPath}";

        /// <summary>
        /// Order matters because each entry's index is baked into the asset names: Normal is 0 and
        /// Mega is 3.
        /// </summary>
        private static readonly BingoModifiers[] Modifiers =
        {
            BingoModifiers.PickPackNormal,
            BingoModifiers.PickPackBig,
            BingoModifiers.PickPackSuper,
            BingoModifiers.PickPackMega
        };
    }
}

/*
 * Builds content paths for the PvP theme. There are two bundles under the current skin: a main one
 * with config, per-arena items and sounds, and a pre-round one with widget objects. Arena-specific
 * names are filled in from the modifier's position in a fixed list. They resolve only while the
 * info provider is active.
 */
namespace BB.Bingo.RoomModules.Pvp.Common
{
    using System.Collections.Generic;
    using Bingo.Room.Common.Mods;
    using Bingo.Room.Common.Mods.PathResolvers;
    using Utils;

    internal class PvpPathResolver : IPvpPathResolver
    {
        /// <summary>
        /// Array position is the arena number put into file names: PvpNormal is 0 and PvpMega is 3.
        /// </summary>
        private static readonly BingoModifiers[] PvpModifiers =
        {
            BingoModifiers.PvpNormal,
            BingoModifiers.PvpBig,
            BingoModifiers.PvpSuper,
            BingoModifiers.PvpMega
        };

        private readonly IPvpInfoProvider _pvpInfoProvider;

        /// <summary>
        /// Cached bundle paths, built on first use.
        /// </summary>
        private string _preRoundBundleId;
        private string _mainBundleId;

        public PvpPathResolver(IPvpInfoProvider pvpInfoProvider)
        {
            _pvpInfoProvider = pvpInfoProvider;
        }

        /// <summary>
        /// The skin name is read once, on first access. It must be available then, and a later skin
        /// change is not picked up.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId =
            $"dynamic/features/pvp_bingo/themes/{_pvpInfoProvider.SkinName}/bingo_mod");

        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId =
            $"dynamic/features/pvp_bingo/themes/{_pvpInfoProvider.SkinName}/pre_round_elements");

        /// <summary>
        /// Both bundles are returned as optional ids, main first.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new string[]
            {
                MainBundleId,
                PreRoundBundleId
            };
        }

        public string ResolveConfigPath()
        {
            return AppendToMainBundlePath("config.json");
        }

        public string ResolveBuyCardsIndicatorHolderPath()
        {
            return AppendToPreRoundBundlePath("buy_cards_tickets_ph#.object");
        }

        public string ResolveBuyCardsIndicatorPath()
        {
            return AppendToPreRoundBundlePath("buy_cards_tickets_indicator.object");
        }

        public string ResolvePreRoundBalanceWidgetViewPath()
        {
            return AppendToPreRoundBundlePath("bff_widget#.object");
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_summary.object", mod, out path);
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            // For example, PvpSuper resolves to the main bundle path plus "/item_idle_2.object".
            return TryGetFormattedPath("item_idle_{0}.object", mod, out path); 
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_pick_{0}.object", mod, out path); 
        }

        /// <summary>
        /// On success, the shared sounds scene comes first and the arena-specific one second. On
        /// failure, paths stays null and false is returned.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;
            
            if (TryGetFormattedPath("sounds_{0}.object", mod, out string modPath))
                paths = new []
                {
                    AppendToMainBundlePath("sounds.object"),
                    modPath
                };

            return paths != null;
        }

        /// <summary>
        /// Fails when the module is inactive or the modifier is not a PvP one. A pattern without a
        /// placeholder, such as "item_summary.object", resolves to the same path for every PvP
        /// modifier.
        /// </summary>
        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_pvpInfoProvider.IsActive)
            {
                path = null;
                return false;
            }
            
            // A negative index is treated as a modifier outside the PvP list.
            int arenaId = PvpModifiers.IndexOf(mod);

            if (arenaId >= 0)
            {
                path = AppendToMainBundlePath(string.Format(objectPattern , arenaId));
                return true;
            }

            path = null;
            return false;
        }        
        
        /// <summary>
        /// Joins with a single "/"; the argument should not start with one.
        /// </summary>
        private string AppendToMainBundlePath(string path)
        {
            return MainBundleId + "/" + path;
        }

        private string AppendToPreRoundBundlePath(string path)
        {
             return PreRoundBundleId + "/" + path;
        }
    }
}

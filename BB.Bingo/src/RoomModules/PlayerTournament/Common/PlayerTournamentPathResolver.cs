/*
 * Builds asset paths and bundle ID lists for the tournament visuals in a bingo room. Every path is
 * rooted at the theme folder of the provider's current info model. Each tracker modifier maps to a
 * ticker_N folder by its position in TournamentsTickers. The Try methods return false with a null
 * result when the tournament is inactive or the modifier is not a tracker. The inflow type picks
 * between bingo_module assets and bingo_inflow assets, and public getters without an IsActive
 * check read InfoModel directly, so they need a model to exist.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Features.PlayerTournament.Common;
using BB.Utils;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal class PlayerTournamentPathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver,
        IPlayerTournamentPathResolver, IOptionalAssetsBundleIdsProvider, IBingoButtonPathResolver, IMandatoryAssetsBundleIdsProvider
    {
        private readonly IPlayerTournamentInfoProvider _tournamentsInfoProvider;

        public PlayerTournamentPathResolver(IPlayerTournamentInfoProvider tournamentsInfoProvider)
        {
            _tournamentsInfoProvider = tournamentsInfoProvider;
        }

        /// <summary>
        /// Order matters, because the index becomes the folder number: TournamentsTrackerFirst maps
        /// to ticker_0 and TournamentsTrackerFourth to ticker_3.
        /// </summary>
        private static readonly BingoModifiers[] TournamentsTickers =
        {
            BingoModifiers.TournamentsTrackerFirst, BingoModifiers.TournamentsTrackerSecond,
            BingoModifiers.TournamentsTrackerThird, BingoModifiers.TournamentsTrackerFourth
        };

        /// <summary>
        /// ThemeId is read again on every access, so the paths follow whatever model the provider
        /// holds at that moment.
        /// </summary>
        private string FeatureModPath => $"dynamic/features/tournament/themes/{_tournamentsInfoProvider.InfoModel.ThemeId}/bingo_module";

        private string PreRoundElementsPath => $"{FeatureModPath}/pre_round_elements";

        private string BingoInflowPreRoundElementsPath => $"dynamic/features/tournament/themes/" +
                                                          $"{_tournamentsInfoProvider.InfoModel.ThemeId}/bingo_inflow/pre_round_elements";

        private string BingoInflowBingoButtonIconPath => $"dynamic/features/tournament/themes/" +
                                                         $"{_tournamentsInfoProvider.InfoModel.ThemeId}/bingo_inflow/bingo_btn_icon";

        private string ModBingoButtonPath => GetBingoInflowFullPath("bingo_button");

        /// <summary>
        /// A path is produced only when the tournament is active, shows the inflow animation and
        /// uses the BingoButton inflow type. The result is then
        /// ".../bingo_inflow/bingo_button/bingo_btn.object", and the return value is whether a path
        /// was set.
        /// </summary>
        public bool TryResolveModBingoButtonPath(BingoCardModel _, out string path)
        {
            path = null;
            if (_tournamentsInfoProvider.IsActive && _tournamentsInfoProvider.InfoModel.ShowInflowAnimation
                                                  && _tournamentsInfoProvider.InfoModel.InflowType ==
                                                  TournamentInflowType.BingoButton)
            {
                path = ModBingoButtonPath + "/bingo_btn.object";
            }

            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            if (_tournamentsInfoProvider.IsActive && mod.In(TournamentsTickers))
            {
                // Example: TournamentsTrackerSecond has index 1, so this gives
                // ".../bingo_module/ticker_1/item_idle.object".
                path = GetFeatureModFullPath("item_idle.object", TournamentsTickers.IndexOf(mod));
                return true;
            }

            path = null;
            return false;
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            if (_tournamentsInfoProvider.IsActive && mod.In(TournamentsTickers))
            {
                path = GetFeatureModFullPath("item_pick.object", TournamentsTickers.IndexOf(mod));
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// The paths are in priority order. With BingoButton inflow, the first tracker gets the
        /// theme's shared sound scene ahead of its own ticker sounds, and the other trackers get
        /// only their ticker sound.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (_tournamentsInfoProvider.IsActive && mod.In(TournamentsTickers))
            {
                var lPaths = new List<string>();
                if (_tournamentsInfoProvider.InfoModel.InflowType == TournamentInflowType.BingoButton
                    && mod == BingoModifiers.TournamentsTrackerFirst)
                    lPaths.Add(GetSoundsViewPath());

                lPaths.Add(GetFeatureModFullPath("sounds.object", TournamentsTickers.IndexOf(mod)));
                paths = lPaths.ToArray(lPaths.Count);
                return true;
            }

            paths = null;
            return false;
        }

        /// <summary>
        /// There is no IsActive check here. BingoButton inflow uses one shared tournament_item
        /// scene for every tracker, and the other inflow types use the per-ticker summary icon.
        /// </summary>
        public string GetModSummaryIconPath(BingoModifiers mod)
        {
            return _tournamentsInfoProvider.InfoModel.InflowType != TournamentInflowType.BingoButton
                ? GetFeatureModFullPath("item_summary_icon.object", TournamentsTickers.IndexOf(mod))
                : GetBingoInflowFullPath("tournament_item/scene.object");
        }

        /// <summary>
        /// Because this is an iterator, nothing is checked until the result is enumerated, so
        /// IsActive and the theme are read at that time. The panel background and sound entries are
        /// passed as content node keys, and the other entries are folder paths.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_tournamentsInfoProvider.IsActive)
            {
                yield return "external/features/tournament/bingo_module/item_summary";
                yield return "external/features/tournament/bingo_module/item_summary_bingo_inflow";
                yield return "external/features/tournament/bingo_module/reward_item";
                yield return ResourceMetadataUtils.GetContentNodeKey(GetPanelBackgroundViewPath());
                yield return FeatureModPath;
                yield return ResourceMetadataUtils.GetContentNodeKey(GetSoundsViewPath());
                yield return PreRoundElementsPath;
                yield return BingoInflowPreRoundElementsPath;
                yield return BingoInflowBingoButtonIconPath;
                yield return ModBingoButtonPath;
            }
        }

        public string GetPreRoundBffWidgetPath()
        {
            // BingoButton inflow takes the widget from bingo_inflow and the other types take it
            // from bingo_module. The "#" stays literally in the file name.
            return (_tournamentsInfoProvider.InfoModel.InflowType == TournamentInflowType.BingoButton
                ? BingoInflowPreRoundElementsPath
                : PreRoundElementsPath) + "/bff_widget#.object";
        }

        public string GetFeatureBadgePath()
        {
            // This always points into bingo_inflow, whatever the inflow type.
            return BingoInflowPreRoundElementsPath + "/left_bff_widget#.object";
        }

        public string GetPanelBackgroundViewPath()
        {
            return FeatureModPath + "/summary_panel_bg/scene.object";
        }

        public string GetBingoButtonIconViewPath()
        {
            return BingoInflowBingoButtonIconPath + "/bingo_btn_icon.object";
        }

        public string GetSoundsViewPath()
        {
            return $"dynamic/features/tournament/themes/{_tournamentsInfoProvider.InfoModel.ThemeId}/sounds/sound.object";
        }

        public string GetBingoInflowAnimationConfigPath()
        {
            // A fixed path that does not depend on the theme.
            return "external/features/tournament/bingo_module/reward_item/config.json";
        }

        private string GetFeatureModFullPath(string modPath, int tickerIndex)
        {
            return
                $"dynamic/features/tournament/themes/{_tournamentsInfoProvider.InfoModel.ThemeId}/bingo_module/ticker_{tickerIndex}/"
                + modPath;
        }

        private string GetBingoInflowFullPath(string part)
        {
            return $"dynamic/features/tournament/themes/{_tournamentsInfoProvider.InfoModel.ThemeId}/bingo_inflow/{part}";
        }

        /// <summary>
        /// The same three conditions as TryResolveModBingoButtonPath apply, so the button bundle is
        /// required whenever that resolver returns a path. While active, the bundle is also listed
        /// as optional.
        /// </summary>
        public IEnumerable<string> GetMandatoryBundleIds()
        {
            if (_tournamentsInfoProvider.IsActive && _tournamentsInfoProvider.InfoModel.InflowType ==
                                                      TournamentInflowType.BingoButton &&
                                                      _tournamentsInfoProvider.InfoModel.ShowInflowAnimation)
            {
                yield return ModBingoButtonPath;
            }
        }
    }
}

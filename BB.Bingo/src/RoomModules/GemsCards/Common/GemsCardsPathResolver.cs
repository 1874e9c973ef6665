/*
 * Turns the info provider's skin name into the asset locations that the view, sound and bundle
 * loaders request. Each Resolve method joins one of three lazily built bundle ids with a fixed
 * object name. The first use of a bundle reads SkinName, so InfoModel must be set by then. Sound
 * scenes and optional bundle ids are given out only while the provider reports the module active,
 * which also means InfoModel exists when those ids are built.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using Packages;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    /// <summary>
    /// Builds asset paths for the feature from the skin name, in three bundles: main, pre-round and
    /// minigame.
    /// </summary>
    internal class GemsCardsPathResolver : IModSoundPathResolver, IOptionalAssetsBundleIdsProvider, IGemsCardsPathResolver
    {
        /// <summary>
        /// Last segment of the pre-round bundle id; for skin "x" the id ends in
        /// "x_external/pre_round_elements".
        /// </summary>
        private const string PreRoundNamespace = "pre_round_elements";
        private const string MinigameNamespace = "minigame";
        /// <summary>
        /// Object names are appended after a slash to a bundle id, and each Resolve method below
        /// pairs one of them with one fixed bundle.
        /// </summary>
        private const string PreRoundBadgeViewObjectd = "rank_panel_gems#.object";
        private const string RoundProgressBarViewObject = "round_progress#.object";
        private const string MinigameStartButtonObject = "minigame_btn#.object";
        private const string MinigameStartButtonContainerObject = "minigame_btn_over#.object";
        private const string BuyCardGemsIndicatorBadgeObject = "buy_cards_gems_indicator.object";
        private const string LootTablePopupObject = "loot_table.object";
        private const string BuyCardGemsIndicatorBadgeHolderObject = "buy_cards_gems_pa_over#.object";
        private const string TilesObject = "tiles.object";
        private const string MinigameSummaryObject = "summary.object";
        private const string MinigameSummaryItemObject = "rewards_summary.object";
        private const string LootTableRewardsContainerObject = "rewards_loot_table.object";
        private const string WonObject = "big_win.object";
        private const string MinigameRewardItemObject = "rewards.object";
        private const string SummaryRewardItemObject = "heads.object";

        /// <summary>
        /// Only stored here; the skin name is read on the first path request, so room data may
        /// arrive after construction.
        /// </summary>
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;

        /// <summary>
        /// Null until the matching property below is first read; each is filled once and never
        /// reset.
        /// </summary>
        private string _mainBundleId;
        private string _preRoundBundleId;
        private string _minigameBundleId;

        public GemsCardsPathResolver(IGemsCardsInfoProvider infoProvider)
        {
            _gemsCardsInfoProvider = infoProvider;
        }

        /// <summary>
        /// Cached on first use, so the skin name read then is kept even if later room data brings
        /// another skin.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_gemsCardsInfoProvider.SkinName}");

        /// <summary>
        /// Pre-round and minigame bundles sit under the skin name plus "_external", for example
        /// skin "x" gives ".../feature_mods/x_external/minigame".
        /// </summary>
        private string PreRoundBundleId => _preRoundBundleId ??
            (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_gemsCardsInfoProvider.SkinName}_external/{PreRoundNamespace}");

        private string MinigameBundleId => _minigameBundleId ??
            (_minigameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_gemsCardsInfoProvider.SkinName}_external/{MinigameNamespace}");
        
        public string ResolveMiniGamePath()
        {
            // Unlike the other paths, this reads the skin from InfoModel directly and is not
            // cached.
            return PackageList.GetExternalMinigamePath(_gemsCardsInfoProvider.InfoModel.SkinName);
        }
        
        public string ResolveLootTablePath()
        {
            // For skin "x" this gives
            // "dynamic/features/bingo_modules/feature_mods/x_external/minigame/loot_table.object".
            return MinigameBundleId + $"/{LootTablePopupObject}";
        }

        public string ResolveTilesViewPath()
        {
            return MinigameBundleId + $"/{TilesObject}";
        }

        public string ResolveMinigameSummaryViewPath()
        {
            return MinigameBundleId + $"/{MinigameSummaryObject}";
        }

        public string ResolveMinigameSummaryItemViewPath()
        {
            return MinigameBundleId + $"/{MinigameSummaryItemObject}";
        }

        public string ResolveMinigameRewardsViewPath(bool isSmall)
        {
            // True picks SummaryRewardItemObject and false picks MinigameRewardItemObject; both
            // come from the minigame bundle.
            var rewardObjectName = isSmall ? SummaryRewardItemObject : MinigameRewardItemObject;

            return MinigameBundleId + $"/{rewardObjectName}";
        }

        public string ResolveLootTableRewardsContainerPath()
        {
            return MinigameBundleId + $"/{LootTableRewardsContainerObject}";
        }

        public string ResolveWinViewPath()
        {
            return MinigameBundleId + $"/{WonObject}";
        }

        /// <summary>
        /// The views factory loads the holder from the path below first, then loads one badge from
        /// this path per bundle slot.
        /// </summary>
        public string ResolveBuyCardGemsIndicatorBadgePath()
        {
            return PreRoundBundleId + $"/{BuyCardGemsIndicatorBadgeObject}";
        }
        
        public string ResolveBuyCardGemsIndicatorBadgeHolderPath()
        {
            return PreRoundBundleId + $"/{BuyCardGemsIndicatorBadgeHolderObject}";
        }

        public string ResolveBadgeViewPath()
        {
            return PreRoundBundleId + $"/{PreRoundBadgeViewObjectd}";
        }

        /// <summary>
        /// The only object taken from the main bundle; for skin "x" this gives
        /// ".../feature_mods/x/round_progress#.object".
        /// </summary>
        public string ResolveRoundProgressBarViewPath()
        {
            return MainBundleId + $"/{RoundProgressBarViewObject}";
        }

        public string ResolveStartBadgeViewPath()
        {
            return PreRoundBundleId + $"/{MinigameStartButtonObject}";
        }

        public string ResolveStartBadgeContainerViewPath()
        {
            return PreRoundBundleId + $"/{MinigameStartButtonContainerObject}";
        }

        /// <summary>
        /// Returns false with null paths when the modifier is not GemsCards or the module is
        /// inactive; otherwise it returns true with two paths.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            // The minigame sounds come first, so they take priority over the main bundle sounds
            // with the same name.
            paths = CheckModAndModuleActive(mod) ? new[] { MinigameBundleId + "/sounds.object",  MainBundleId + "/sounds.object"} : null;

            return paths != null;
        }

        /// <summary>
        /// As an iterator, the active check runs when the result is enumerated, not when this
        /// method is called.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            // Lists nothing while the module is inactive, so those bundles are not requested.
            if (_gemsCardsInfoProvider.IsActive)
            {
                // Reading the properties here caches all three ids with the skin current at that
                // moment.
                yield return MainBundleId;
                yield return PreRoundBundleId;
                yield return MinigameBundleId;
            }
        }

        /// <summary>
        /// Both checks must hold; the active check keeps SkinName from being read while InfoModel
        /// is null.
        /// </summary>
        private bool CheckModAndModuleActive(BingoModifiers mod) => mod == BingoModifiers.GemsCards && _gemsCardsInfoProvider.IsActive;
    }
}

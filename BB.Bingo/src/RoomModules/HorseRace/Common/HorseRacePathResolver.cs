/*
 * Builds asset bundle ids and object paths for the horse-race module from the current skin name.
 * The main bundle is the skin folder itself. The config, minigame, summary, pre-round and popup
 * bundles sit under the skin's _external folder. Per-tier minigame bundles append the tier number
 * directly to the minigame bundle id. Each bundle id is computed on first use and cached, so the
 * skin name must be available by then, and later skin changes are not picked up.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    internal class HorseRacePathResolver : IHorseRacePathResolver
    {
        /// <summary>
        /// Sub-folder names under the skin's _external folder that form the bundle ids.
        /// </summary>
        private const string ConfigBundleElement = "config";
        private const string MiniGameBundleElement = "minigame";
        private const string SummaryBundleElement = "summary";
        private const string PreRoundBundleElement = "pre_round_elements";
        private const string MinigameUnlockPopupsBundleElement = "popups";

        /// <summary>
        /// Object file names inside the bundles.
        /// </summary>
        private const string ConfigPath = "config.json";
        private const string MiniGamePath = "minigame.object";
        private const string MiniGameTierViewPath = "scene.object";
        private const string MiniGameMilestoneBubbleViewPath = "milestone.object";
        private const string MiniGameMidgetMilestoneBubbleViewPath = "milestone_progress.object";
        private const string RoundFeatureBarViewPath = "round_progress#.object";
        private const string GameMilestonesSummaryContainerView = "container_summary.object";
        private const string RoundWidgetViewPath = "progress_bar#.object";
        private const string MiniGamePreRoundMaximizedContentViewPath = "bcs_content.object";
        private const string BffOverCardSelectionOverCardPath = "bff_over#.object";
        private const string BffOverCardTooltipContainerPath = "tooltip_tier.object";
        private const string SoundsPath = "sounds.object";

        private readonly IHorseRaceInfoProvider _horseRaceInfoProvider;
        /// <summary>
        /// Lazily filled bundle-id caches, null until first access.
        /// </summary>
        private string _configBundleId;
        private string _mainBundleId;
        private string _miniGameBundleId;
        private string _summaryBundleId;
        private string _preRoundBundleId;
        private string _minigameUnlockPopupsBundleId;

        /// <summary>
        /// The cache fills only after SkinName is read successfully. With skin x this yields
        /// dynamic/features/bingo_modules/feature_mods/x_external/config.
        /// </summary>
        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_horseRaceInfoProvider.SkinName}_external/{ConfigBundleElement}");
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_horseRaceInfoProvider.SkinName}");
        private string MiniGameBundleId => _miniGameBundleId ?? (_miniGameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_horseRaceInfoProvider.SkinName}_external/{MiniGameBundleElement}");
        private string SummaryBundleId => _summaryBundleId ?? (_summaryBundleId = $"dynamic/features/bingo_modules/feature_mods/{_horseRaceInfoProvider.SkinName}_external/{SummaryBundleElement}");
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_horseRaceInfoProvider.SkinName}_external/{PreRoundBundleElement}");
        private string MinigameUnlockPopupsBundleId => _minigameUnlockPopupsBundleId ?? (_minigameUnlockPopupsBundleId = $"dynamic/features/bingo_modules/feature_mods/{_horseRaceInfoProvider.SkinName}_external/{MinigameUnlockPopupsBundleElement}");

        public HorseRacePathResolver(IHorseRaceInfoProvider horseRaceInfoProvider)
        {
            _horseRaceInfoProvider = horseRaceInfoProvider;
        }

        /// <summary>
        /// Iterator: nothing runs until it is enumerated, and an inactive module yields no ids.
        /// Only the current tier's minigame bundle is listed, read from GameModel.ProgressCurrent.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_horseRaceInfoProvider.IsActive)
            {
                yield return ConfigBundleId;
                yield return PreRoundBundleId;
                yield return MainBundleId;
                yield return MiniGameBundleId;
                yield return ResolveMinigameTierPath(_horseRaceInfoProvider.GameModel.ProgressCurrent.Tier);
                yield return SummaryBundleId;
                yield return MinigameUnlockPopupsBundleId;
            }
        }

        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/{ConfigPath}";
        }

        public string ResolveMiniGameViewPath()
        {
            return $"{MiniGameBundleId}/{MiniGamePath}";
        }

        /// <summary>
        /// Tier-specific views come from the per-tier bundle, not the base minigame bundle.
        /// </summary>
        public string ResolveMiniGameTierViewPath(int tier)
        {
            return $"{ResolveMinigameTierPath(tier)}/{MiniGameTierViewPath}";
        }

        public string ResolveMiniGameMilestoneViewPath(int tier)
        {
            return $"{ResolveMinigameTierPath(tier)}/{MiniGameMilestoneBubbleViewPath}";
        }

        public string ResolveMiniGameMidgetMilestoneViewPath(int tier)
        {
            return $"{ResolveMinigameTierPath(tier)}/{MiniGameMidgetMilestoneBubbleViewPath}";
        }

        /// <summary>
        /// Puddle objects live directly in the base minigame bundle, one file per puddle number.
        /// </summary>
        public string ResolveMiniGamePuddleViewPath(int puddle)
        {
            return $"{MiniGameBundleId}/puddle{puddle}.object";
        }

        /// <summary>
        /// Popups are named by tier; for example, tier 2 gives unlock_popup_race2.object.
        /// </summary>
        public string ResolveMiniGameUnlockPopupViewPath(int tier)
        {
            return $"{MinigameUnlockPopupsBundleId}/unlock_popup_race{tier}.object";
        }

        /// <summary>
        /// No separator is inserted: tier 3 gives the minigame bundle id followed by 3, such as
        /// .../x_external/minigame3. That is a separate bundle from the base minigame one.
        /// </summary>
        public string ResolveMinigameTierPath(int tierNumber)
        {
            return $"{MiniGameBundleId}{tierNumber}";
        }

        public string ResolveRoundFeatureBarViewPath()
        {
            return $"{MainBundleId}/{RoundFeatureBarViewPath}";
        }

        /// <summary>
        /// The mode is inserted into the file name; for example, mode 1 gives
        /// win_animation_1#.object in the main bundle.
        /// </summary>
        public string ResolveBingoAnimationViewPath(int mode)
        {
            return $"{MainBundleId}/win_animation_{mode}#.object";
        }

        public string ResolveBingoAnimationFlyItemViewPath(int mode)
        {
            return $"{MainBundleId}/item_fly_{mode}.object";
        }

        public string ResolveSummaryMovesViewPath()
        {
            return $"{SummaryBundleId}/progress_summary.object";
        }

        /// <summary>
        /// Summary milestone views are one file per tier in the summary bundle, for example
        /// tier1_summary.object.
        /// </summary>
        public string ResolveSummaryMilestonesViewPath(int tierNumber)
        {
            return $"{SummaryBundleId}/tier{tierNumber}_summary.object";
        }

        public string ResolveSummaryMilestonesContainerViewPath()
        {
            return $"{SummaryBundleId}/{GameMilestonesSummaryContainerView}";
        }

        public string ResolveSummaryRewardBoxViewPath()
        {
            return $"{SummaryBundleId}/reward_scene.object";
        }

        public string ResolvePreRoundWidgetViewPath()
        {
            return $"{PreRoundBundleId}/{RoundWidgetViewPath}";
        }

        /// <summary>
        /// The maximized pre-round content comes from the tier bundle, unlike the other pre-round
        /// views.
        /// </summary>
        public string ResolvePreRoundWidgetMaximizedContentViewPath(int tier)
        {
            return $"{ResolveMinigameTierPath(tier)}/{MiniGamePreRoundMaximizedContentViewPath}";
        }

        public string ResolvePreRoundUserParticipantMaskViewPath()
        {
            return $"{PreRoundBundleId}/masks_fly.object";
        }

        public string ResolveBffOverCardSelectionViewPath()
        {
            return $"{PreRoundBundleId}/{BffOverCardSelectionOverCardPath}";
        }

        public string ResolvePreRoundTierRewardsTooltipViewPath()
        {
            return $"{PreRoundBundleId}/{BffOverCardTooltipContainerPath}";
        }

        public string ResolvePreRoundTierTooltipRewardViewPath()
        {
            return $"{PreRoundBundleId}/tooltip_reward_item.object";
        }

        /// <summary>
        /// Returns a single path: the sounds object in the base minigame bundle.
        /// </summary>
        public string[] ResolveSoundsPaths()
        {
            return new[] { $"{MiniGameBundleId}/{SoundsPath}" };
        }
    }
}

/*
 * Builds bundle ids and asset paths for the feature's views, config and sounds from the skin name
 * held by the info provider. The four bundle ids are built on first use and then cached, so the
 * skin name must already be set when the first path is resolved, and a later change of skin is not
 * picked up. Tier-specific paths put the tier id straight after the mini-game bundle id with no
 * separator. The bundle lists and sound scenes read RoundModel, so the provider must have
 * collected one first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary;
using BB.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.PathResolver
{
    /// <summary>
    /// Resolves view paths for CatchAndFire scenes
    /// </summary>
    /// <inheritdoc cref="ICatchAndFirePathResolver"/>
    internal class CatchAndFirePathResolver : ICatchAndFirePathResolver, IModSoundPathResolver
    {
        private readonly ICatchAndFireInfoProvider _catchAndFireInfoProvider;

        private string _mainBundleId;
        private string _miniGameBundleId;
        private string _preRoundBundleId;
        private string _configBundleId;

        public CatchAndFirePathResolver(ICatchAndFireInfoProvider catchAndFireInfoProvider)
        {
            _catchAndFireInfoProvider = catchAndFireInfoProvider;
        }

#region Util Methods

        /// <summary>
        /// The ??= style cache means the first read fixes the value for the lifetime of this
        /// resolver.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_catchAndFireInfoProvider.SkinName}");

        /// <summary>
        /// For skin "x" this gives
        /// "dynamic/features/bingo_modules/feature_mods/x_external/minigame".
        /// </summary>
        private string MiniGameBundleId => _miniGameBundleId ?? (_miniGameBundleId =
                                               $"{MainBundleId}_external/minigame");

        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId =
                                               $"{MainBundleId}_external/pre_round_elements");

        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"{MainBundleId}_external/config");

#endregion

        /// <summary>
        /// Lists config, pre-round and mini-game base bundles, adds the main bundle only while the
        /// round widget is active, and then adds one folder per tier used in the current map.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            var bundles = new List<string>
                {ConfigBundleId, PreRoundBundleId, MiniGameBundleId};

            if (_catchAndFireInfoProvider.RoundModel.IsRoundWidgetActive)
            {
                bundles.Add(MainBundleId);
            }

            // Distinct keeps a tier that several levels share from being listed twice; for
            // example, levels with tiers 2, 2 and 3 add ".../minigame2" and ".../minigame3".
            _catchAndFireInfoProvider.RoundModel.CurrentMap.Levels.Select(l => l.TierId)
                .Distinct()
                .ForEach(id => { bundles.Add(ResolveMiniGameTierPath(id)); });

            return bundles;
        }

        /// <summary>
        /// Only the current tier's folder is required; it is built with the same helper, so it
        /// matches one of the optional entries.
        /// </summary>
        public IReadOnlyCollection<string> GetMandatoryBundleIds()
        {
            return new[] {ResolveMiniGameTierPath(_catchAndFireInfoProvider.RoundModel.CurrentTier)};
        }

        public string ResolveMiniGameViewPath() =>
            $"{MiniGameBundleId}/minigame.object";

        /// <summary>
        /// No slash is added between the bundle id and the tier, so tier 3 gives
        /// ".../minigame3/world.object"; all tier-based methods below follow this form.
        /// </summary>
        public string ResolveTierContentViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/world.object";

        public string ResolveProgressBarMilestoneViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/bar_milestone.object";

        public string ResolveMapMilestoneViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/milestone.object";

        public string ResolvePageViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/page.object";

        public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";

        public string ResolveMapFinalMilestoneViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/final_milestone.object";

        public string ResolveMapFinalRewardsContainerViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/container.object";

        public string ResolveMilestoneRewardViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/milestone_reward.object";

        public string ResolvePreRoundProgressWidgetViewPath() =>
            $"{PreRoundBundleId}/progress_bar#.object";

        public string ResolvePreRoundProgressWidgetMilestoneViewPath() =>
            $"{PreRoundBundleId}/bar_milestone.object";

        /// <summary>
        /// Shared by both bundle lists so that the tier folder names always agree.
        /// </summary>
        private string ResolveMiniGameTierPath(int tierId) => $"{MiniGameBundleId}{tierId}";

        public string ResolveFinalMilestoneRewardsContainerViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/final_milestone_complete_reward.object";

        public string ResolveFinalMilestoneAdditionalRewardViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/final_milestone_additional_reward.object";

        public string ResolveExtraRewardsContainerViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/extra_reward.object";

        public string ResolveUnlockTierViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/transition_popup.object";

        public string ResolvePreRoundFlyItemViewPath() =>
            $"{PreRoundBundleId}/masks_fly.object";

        public string ResolveBffOverCardSelectionViewPath() =>
            $"{PreRoundBundleId}/bff_over#.object";

        public string ResolveSummaryCollectedItemsViewPath() =>
            $"{MiniGameBundleId}/summary_collect_items.object";

        /// <summary>
        /// Each summary phase state has its own file inside the tier folder; any other value
        /// throws.
        /// </summary>
        public string ResolveSummaryPhaseViewPath(CatchAndFirePhaseStateTypes type, int tierId)
        {
            switch (type)
            {
                case CatchAndFirePhaseStateTypes.Path:
                    return $"{MiniGameBundleId}{tierId}/summary_path.object";
                case CatchAndFirePhaseStateTypes.FinalFinished:
                    return $"{MiniGameBundleId}{tierId}/summary_finish.object";
                case CatchAndFirePhaseStateTypes.FinalNotFinished:
                    return $"{MiniGameBundleId}{tierId}/summary_not_finish.object";
                default:
                    throw new ArgumentOutOfRangeException(nameof(CatchAndFirePhaseStateTypes), type, null);
            }
        }

        public string ResolveTutorialPopupViewPath() =>
            $"{MiniGameBundleId}/tutorial_popup.object";

        public string ResolveMapCharacterViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/character.object";

        public string ResolvePreRoundMapFinalMilestoneViewPath() =>
            $"{PreRoundBundleId}/path_to_boss_final_milestone.object";

        public string ResolveRoundSideWidgetViewPath() =>
            $"{MainBundleId}/feature_bar#@.object";

        public string ResolveBingoAnimationViewPath() =>
            $"{MainBundleId}/win_animation.object";

        public string ResolveRoundFlyItemViewPath() =>
            $"{MainBundleId}/item_fly#.object";

        /// <summary>
        /// Answers only for the CatchAndFire modifier; any other modifier returns false with null
        /// paths.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.CatchAndFire)
            {
                // The list order is the priority order, so the mini-game sounds come before the
                // main bundle sounds.
                var bundles = new List<string> {$"{MiniGameBundleId}/sounds.object"};

                // The main bundle's sounds are listed only while the round widget is active, the
                // same condition under which GetOptionalBundleIds lists that bundle.
                if (_catchAndFireInfoProvider.RoundModel.IsRoundWidgetActive)
                {
                    bundles.Add($"{MainBundleId}/sounds.object");
                }

                paths = bundles.ToArray();
                return true;
            }

            paths = null;
            return false;
        }

        public string ResolvePreRoundBffWidgetViewPath() =>
            $"{PreRoundBundleId}/bff_over_evm#.object";

        public string ResolvePreRoundMaximizedWidgetViewPath() =>
            $"{PreRoundBundleId}/maxmode_popup_evm#.object";
    }
}

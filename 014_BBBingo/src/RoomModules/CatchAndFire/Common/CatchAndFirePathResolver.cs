using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    /// <summary>
    /// Builds asset and bundle paths for one skin, all under
    /// dynamic/features/bingo_modules/feature_mods/&lt;SkinName&gt;, as the bee's resolver does: the
    /// main bundle at that root, the others under &lt;SkinName&gt;_external; a tier's views carry its
    /// id in their names.
    /// </summary>
    internal class CatchAndFirePathResolver : ICatchAndFirePathResolver, IModSoundPathResolver
    {
        private readonly ICatchAndFireInfoProvider _catchAndFireInfoProvider;

        public CatchAndFirePathResolver(ICatchAndFireInfoProvider catchAndFireInfoProvider)
        {
            _catchAndFireInfoProvider = catchAndFireInfoProvider;
        }

        private string MainBundleId => $"dynamic/features/bingo_modules/feature_mods/{_catchAndFireInfoProvider.SkinName}";

        private string ConfigBundleId => $"{MainBundleId}_external/config";

        private string PreRoundBundleId => $"{MainBundleId}_external/pre_round_elements";

        private string MiniGameBundleId => $"{MainBundleId}_external/minigame";

        private string PagesBundleId => $"{MainBundleId}_external/pages";

        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] { MainBundleId, PreRoundBundleId, MiniGameBundleId };

        public IReadOnlyCollection<string> GetMandatoryBundleIds() => new[] { PagesBundleId };

        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/config.json";
        }

        /// <summary>
        /// One summary view per phase panel and tier, e.g. tier2_summary_finalfinished.object.
        /// </summary>
        public string ResolveSummaryPhaseViewPath(CatchAndFirePhaseStateTypes type, int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_summary_{type.ToString().ToLowerInvariant()}.object";
        }

        public string ResolveMiniGameViewPath()
        {
            return $"{MiniGameBundleId}/minigame.object";
        }

        public string ResolveTierContentViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_content.object";
        }

        public string ResolveProgressBarMilestoneViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_progress_bar_milestone.object";
        }

        public string ResolveMapMilestoneViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_map_milestone.object";
        }

        public string ResolvePageViewPath(int tierId)
        {
            return $"{PagesBundleId}/tier{tierId}_page.object";
        }

        public string ResolveMapFinalMilestoneViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_map_final_milestone.object";
        }

        public string ResolveMapFinalRewardsContainerViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_map_final_rewards.object";
        }

        public string ResolveMilestoneRewardViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_milestone_reward.object";
        }

        public string ResolveFinalMilestoneRewardsContainerViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_final_milestone_rewards.object";
        }

        public string ResolveFinalMilestoneAdditionalRewardViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_final_milestone_additional_reward.object";
        }

        public string ResolvePreRoundProgressWidgetViewPath()
        {
            return $"{PreRoundBundleId}/progress_widget#@.object";
        }

        public string ResolvePreRoundProgressWidgetMilestoneViewPath()
        {
            return $"{PreRoundBundleId}/progress_widget_milestone.object";
        }

        public string ResolveExtraRewardsContainerViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_extra_rewards.object";
        }

        public string ResolveUnlockTierViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_unlock.object";
        }

        public string ResolvePreRoundFlyItemViewPath()
        {
            return $"{PreRoundBundleId}/fly_item.object";
        }

        public string ResolveBffOverCardSelectionViewPath()
        {
            return $"{PreRoundBundleId}/bff_over_card_selection#@.object";
        }

        public string ResolveSummaryCollectedItemsViewPath()
        {
            return $"{MiniGameBundleId}/summary_collected_items.object";
        }

        public string ResolveTutorialPopupViewPath()
        {
            return $"{MiniGameBundleId}/tutorial_popup.object";
        }

        public string ResolveMapCharacterViewPath(int tierId)
        {
            return $"{MiniGameBundleId}/tier{tierId}_character.object";
        }

        public string ResolvePreRoundMapFinalMilestoneViewPath()
        {
            return $"{PreRoundBundleId}/map_final_milestone.object";
        }

        public string ResolveRoundSideWidgetViewPath()
        {
            return $"{MainBundleId}/side_widget#@.object";
        }

        public string ResolveBingoAnimationViewPath()
        {
            return $"{MainBundleId}/win_animation#.object";
        }

        public string ResolveRoundFlyItemViewPath()
        {
            return $"{MainBundleId}/item_fly#.object";
        }

        public string ResolvePreRoundBffWidgetViewPath()
        {
            return $"{PreRoundBundleId}/bff_widget#@.object";
        }

        public string ResolvePreRoundMaximizedWidgetViewPath()
        {
            return $"{PreRoundBundleId}/maximized_widget#@.object";
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.CatchAndFire)
            {
                paths = new[]
                {
                    $"{PreRoundBundleId}/sounds.object",
                    $"{MiniGameBundleId}/sounds.object",
                    $"{MainBundleId}/sounds.object"
                };
                return true;
            }

            paths = null;
            return false;
        }
    }
}

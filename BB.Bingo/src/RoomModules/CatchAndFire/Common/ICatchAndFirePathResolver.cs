/*
 * Declares path lookups for the module's asset bundles, its config and every view it loads. Most
 * view paths depend on the tier id. The pre-round widget, fly item, Bff, tutorial,
 * summary-collected-items, round and bingo animation views take no tier, so one path serves every
 * tier for them.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal interface ICatchAndFirePathResolver
    {
        /// <summary>
        /// Bundles come in two read-only sets: optional and mandatory.
        /// </summary>
        IReadOnlyCollection<string> GetOptionalBundleIds();
        IReadOnlyCollection<string> GetMandatoryBundleIds();

        string ResolveMiniGameViewPath();
        string ResolveTierContentViewPath(int tierId);
        string ResolveProgressBarMilestoneViewPath(int tierId);
        string ResolveMapMilestoneViewPath(int tierId);
        string ResolvePageViewPath(int tierId);
        string ResolveConfigPath();
        string ResolveMapFinalMilestoneViewPath(int tierId);
        string ResolveMapFinalRewardsContainerViewPath(int tierId);
        string ResolveMilestoneRewardViewPath(int tierId);
        string ResolveFinalMilestoneRewardsContainerViewPath(int tierId);
        string ResolveFinalMilestoneAdditionalRewardViewPath(int tierId);
        string ResolvePreRoundProgressWidgetViewPath();
        string ResolvePreRoundProgressWidgetMilestoneViewPath();
        string ResolveExtraRewardsContainerViewPath(int tierId);
        string ResolveUnlockTierViewPath(int tierId);
        string ResolvePreRoundFlyItemViewPath();
        string ResolveBffOverCardSelectionViewPath();
        string ResolveSummaryCollectedItemsViewPath();
        /// <summary>
        /// The summary phase view path depends on both the phase state type and the tier.
        /// </summary>
        string ResolveSummaryPhaseViewPath(RoundSummary.CatchAndFirePhaseStateTypes type, int tierId);
        string ResolveTutorialPopupViewPath();
        string ResolveMapCharacterViewPath(int tierId);
        string ResolvePreRoundMapFinalMilestoneViewPath();
        string ResolveRoundSideWidgetViewPath();
        string ResolveBingoAnimationViewPath();
        string ResolveRoundFlyItemViewPath();
        string ResolvePreRoundBffWidgetViewPath();
        string ResolvePreRoundMaximizedWidgetViewPath();
    }
}

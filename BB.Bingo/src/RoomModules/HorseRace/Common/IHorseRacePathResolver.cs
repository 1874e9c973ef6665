/*
 * Resolves content paths for horse race views, the config and sounds. Most methods return one
 * path, some selected by a tier, mode or puddle number. ResolveSoundsPaths returns several paths
 * at once as an array.
 */
namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRacePathResolver
    {
        string ResolveMiniGameViewPath();
        string ResolveMiniGameTierViewPath(int tier);
        string ResolveMiniGameMilestoneViewPath(int tier);
        string ResolveMiniGameMidgetMilestoneViewPath(int tier);
        string ResolveMiniGamePuddleViewPath(int puddle);
        string ResolveMiniGameUnlockPopupViewPath(int tier);
        string ResolveRoundFeatureBarViewPath();
        string ResolveConfigPath();
        string ResolveBingoAnimationViewPath(int mode);
        string ResolveBingoAnimationFlyItemViewPath(int mode);
        string ResolveSummaryMovesViewPath();
        /// <summary>
        /// The parameter is named tierNumber here, while the other tier-keyed methods use tier.
        /// </summary>
        string ResolveSummaryMilestonesViewPath(int tierNumber);
        string ResolveSummaryMilestonesContainerViewPath();
        string ResolveSummaryRewardBoxViewPath();
        string ResolvePreRoundWidgetViewPath();
        string ResolvePreRoundWidgetMaximizedContentViewPath(int tier);
        string ResolvePreRoundUserParticipantMaskViewPath();
        string ResolveBffOverCardSelectionViewPath();
        string ResolvePreRoundTierRewardsTooltipViewPath();
        string ResolvePreRoundTierTooltipRewardViewPath();
        /// <summary>
        /// The only method that returns many paths rather than one.
        /// </summary>
        string[] ResolveSoundsPaths();

        /// <summary>
        /// A tier-keyed method separate from ResolveMiniGameTierViewPath, even though both take a
        /// tier number.
        /// </summary>
        string ResolveMinigameTierPath(int tierNumber);
    }
}

/*
 * Declares a resolver that maps each StoryTrail view kind to a string path, and also returns
 * optional bundle ids and a config path. Most methods take no arguments, so their result depends
 * only on the resolver's own state. Three take a parameter that picks a variant: an int type for
 * milestones, a string direction for road milestone rewards and an int mode index for bingo
 * animations.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal interface IStoryTrailPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        
        string ResolveConfigPath();
        
        string ResolveMiniGameViewPath();

        string ResolveWorldViewPath();

        string ResolveCharacterViewPath();

        /// <summary>
        /// type is a plain int, the same parameter type that
        /// IStoryTrailCrossroadComponent.SetMilestone takes.
        /// </summary>
        string ResolveMilestoneViewPath(int type);
        
        string ResolvePreRoundProgressWidgetViewPath();
        
        string ResolveBffOverCardSelectionViewPath();

        string ResolveQuestCharacterViewPath();

        string ResolveQuestItemViewPath();
        
        string ResolveQuestBarViewPath();
        
        string ResolveRoadProgressViewPath();
        
        /// <summary>
        /// direction is a free string, not an enum, and this signature does not restrict which
        /// values are accepted.
        /// </summary>
        string ResolveRoadMilestoneRewardsViewPath(string direction);
        
        string ResolveCrossroadMilestoneRewardsViewPath();

        string ResolveMiniGameDisconnectionPopupViewPath();

        string ResolveMiniGameSummaryPopupViewPath();

        string ResolveQuestCompletedViewPath();

        string ResolveGrandWinCharacterViewPath();

        string ResolveGrandWinViewPath();
        
        string ResolveUncompletedQuestViewPath();

        string ResolveMiniGameProgressBarViewPath();
        
        string ResolveSummaryCollectedMilestonesViewPath();
        
        string ResolveSummaryCompletedQuestViewPath();
        
        string ResolveSummaryUncompletedQuestViewPath();
        
        string ResolveSummaryGrandRewardsViewPath();
        
        string ResolveRoundFeatureBarViewPath();
        
        /// <summary>
        /// modeIndex is an int, like currentMode in the views factory's bingo animation creators.
        /// </summary>
        string ResolveBingoAnimationViewPath(int modeIndex);
        
        string ResolveBingoAnimationFlyItemViewPath();
    }
}

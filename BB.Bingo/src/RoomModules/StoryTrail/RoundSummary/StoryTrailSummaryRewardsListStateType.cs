/*
 * Two states for the round summary rewards list: collected milestone rewards or grand rewards.
 */
namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary
{
    internal enum StoryTrailSummaryRewardsListStateType
    {
        CollectedMilestones,
        GrandRewards,
    }
}

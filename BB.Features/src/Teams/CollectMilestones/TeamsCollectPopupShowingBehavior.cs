/*
 * Configures how the collect popup is shown: it is cancelled if the popup is cached or if a
 * dictionary is in progress or showing, uses snapshot settings of 0, and scales with the team
 * scales and aspect ratios.
 */
using BB.Features.Teams.Common;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.Teams.CollectMilestones
{
    internal class TeamsCollectPopupShowingBehavior : GenericShowingBehavior
    {
        public TeamsCollectPopupShowingBehavior()
        {
            ShowOptions = ShowingBehaviorOptions.ShouldBeCancelledIfPopupCached
                          | ShowingBehaviorOptions.ShouldBeCancelledIfDictionaryInProgress
                          | ShowingBehaviorOptions.ShouldBeCancelledIfDictionaryShowing;
            SnapshotSettings = new SnapshotSettings(0);
            ScalableSettings = new ScalableSettings(TeamUtils.Scales, TeamUtils.AspectRatios);
        }
    }
}

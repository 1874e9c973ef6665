/*
 * Maps each of the three notification kinds to a fixed slide-out resource path; the views factory
 * passes these paths to the resource command when it loads the views.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.Notifications
{
    internal class TeamsNotificationPathResolver : TeamsPathResolverBase, ITeamsNotificationPathResolver
    {
        public string ResolveSharedGoalNotificationPath() =>
            "dynamic/features/teams/slideout_notification/shared_goal_notification.object";


        public string ResolveNextMilestoneNotificationPath() =>
            "dynamic/features/teams/slideout_notification/personal_goal_notification.object";

        public string ResolveInviteToTeamNotificationPath() =>
            "dynamic/features/teams/slideout_notification/invite_to_team_notification.object";
    }
}

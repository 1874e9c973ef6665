/*
 * Supplies the asset paths for the three team notification views.
 */
namespace BB.Features.Teams.Notifications
{
    public interface ITeamsNotificationPathResolver
    {
        string ResolveSharedGoalNotificationPath();
        string ResolveNextMilestoneNotificationPath();
        string ResolveInviteToTeamNotificationPath();
    }
}

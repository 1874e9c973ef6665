/*
 * A notification view variant that also shows a milestone level.
 */
namespace BB.Features.Teams.Notifications.Views
{
    public interface ITeamsNextMilestoneNotificationView : ITeamsNotificationView
    {
        void SetMilestoneLevel(int milestoneLevel);
    }
}

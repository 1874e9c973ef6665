namespace BB.Features.Teams.Notifications.Views
{
    /// <summary>
    /// Notification that the team's shared goal can be claimed.
    /// </summary>
    public interface ITeamsSharedGoalNotificationView : ITeamsNotificationView
    {
    }
}

/*
 * Creates the three team notification views asynchronously. Each creation can be cancelled through
 * its token and returns the view inside an OperationResult, so callers check the result rather
 * than receive the view directly.
 */
using BB.Features.Teams.Notifications.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.Notifications
{
    public interface ITeamsNotificationsViewsFactory
    {
        Task<OperationResult<ITeamsNextMilestoneNotificationView>> CreateNextMilestoneNotificationViewAsync(
            CancellationToken token);

        Task<OperationResult<ITeamsSharedGoalNotificationView>> CreateSharedGoalNotificationViewAsync(
            CancellationToken token);

        Task<OperationResult<ITeamsInviteToTeamNotificationView>> CreateInviteToTeamNotificationViewAsync(
            CancellationToken token);
    }
}

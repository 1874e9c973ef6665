/*
 * Loads notification views as resources: each method asks the path resolver for its kind's path
 * and hands it, with default download settings and the caller's token, to the resource command,
 * typed to that kind's view interface. The OperationResult comes back to the controller unchanged,
 * so the controller decides how a failed or cancelled load is handled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Teams.Notifications.Views;
using Core;

namespace BB.Features.Teams.Notifications
{
    public class TeamsNotificationsViewsFactory : ITeamsNotificationsViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITeamsNotificationPathResolver _teamsNotificationPathResolver;

        public TeamsNotificationsViewsFactory(
            ITeamsNotificationPathResolver teamsNotificationPathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _teamsNotificationPathResolver = teamsNotificationPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// Returns the command's task without awaiting it, so exceptions and cancellation surface
        /// at the caller's await.
        /// </summary>
        public Task<OperationResult<ITeamsNextMilestoneNotificationView>> CreateNextMilestoneNotificationViewAsync(
            CancellationToken token)
        {
            var viewPath = _teamsNotificationPathResolver.ResolveNextMilestoneNotificationPath();
            return _createResourceCommand.ExecuteAsync<ITeamsNextMilestoneNotificationView>(
                viewPath, DownloadSettings.Default, token);
        }

        public Task<OperationResult<ITeamsSharedGoalNotificationView>> CreateSharedGoalNotificationViewAsync(
            CancellationToken token)
        {
            var viewPath = _teamsNotificationPathResolver.ResolveSharedGoalNotificationPath();
            return _createResourceCommand.ExecuteAsync<ITeamsSharedGoalNotificationView>(
                viewPath, DownloadSettings.Default, token);
        }

        /// <summary>
        /// Typed to the invite interface so the controller can set the count; the controller
        /// rewraps the other two views as ITeamsNotificationView.
        /// </summary>
        public Task<OperationResult<ITeamsInviteToTeamNotificationView>> CreateInviteToTeamNotificationViewAsync(
            CancellationToken token)
        {
            var viewPath = _teamsNotificationPathResolver.ResolveInviteToTeamNotificationPath();
            return _createResourceCommand.ExecuteAsync<ITeamsInviteToTeamNotificationView>(
                viewPath, DownloadSettings.Default, token);
        }
    }
}

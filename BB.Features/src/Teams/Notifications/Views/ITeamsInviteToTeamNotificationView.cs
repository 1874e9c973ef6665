/*
 * Invite notification view: set the display time and invite count, then await ShowAsync for a
 * TeamsNotificationResult.
 */
using BB.Assets;
using BB.Features.Teams.Notifications.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.Notifications.Views
{
    public interface ITeamsInviteToTeamNotificationView : IContentView
    {
        void SetDisplayTime(TimeSpan duration);
        void SetInvitesCount(int invitesCount);
        Task<TeamsNotificationResult> ShowAsync(CancellationToken token);
    }
}

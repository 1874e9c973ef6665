/*
 * Base team notification view: set the display time and claim button state, then await ShowAsync
 * for a result; ClaimButtonClicked reports presses as they happen.
 */
using BB.Assets;
using BB.Features.Teams.Notifications.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.Notifications.Views
{
    public interface ITeamsNotificationView : IContentView
    {
        event Action ClaimButtonClicked;

        void SetDisplayTime(TimeSpan duration);
        Task<TeamsNotificationResult> ShowAsync(CancellationToken token);
        void SetWithClaimButtonState();
        void SetClaimButtonVisibility(bool visible);
    }
}

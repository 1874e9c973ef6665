using BB.Features.Bsn.Notifications.Models;
using ContentSystem.Scenes;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Bsn.Notifications.Views
{
    /// <summary>
    /// Notification popup whose result is how the user responded.
    /// </summary>
    public interface IBsnNotificationView : IContentView
    {
        event Action Appeared;
        /// <summary>
        /// Completes with the user's choice, Timeout when no button is pressed, or ends through the
        /// token.
        /// </summary>
        Task<BsnNotificationInvitationResult> ShowAsync(CancellationToken token);
        /// <summary>
        /// How long the notification stays on screen before it times out.
        /// </summary>
        void SetDisplayTime(TimeSpan time);
    }
}

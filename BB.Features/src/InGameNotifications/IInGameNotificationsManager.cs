namespace BB.Features.InGameNotifications
{
    using System;
    using Monosyne.Scene.V3;

    /// <summary>
    /// Notifications draw on Canvas; default duration is 3000 ms, that is 3 seconds.
    /// </summary>
    public interface IInGameNotificationsManager : IDisposable
    {
        ContainerNode Canvas { get; }

        void AddNotification(string message, InGameNotificationIconInfo iconInfo, int durationMs = 3000);

        /// <summary>
        /// Drops the queued notifications and stops the one on screen.
        /// </summary>
        void CancelNotifications();
    }
}

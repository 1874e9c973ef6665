/*
 * Takes notifications by type as functions that start a show task from a cancellation token. It
 * turns notifications on, or off per type, and hides the current one. Its Disable overloads return
 * IDisposable handles for all types, one type or several.
 */
namespace BB.Features.InGameNotifications
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface INotificationService
    {
        void AddNotification(NotificationType type, Func<CancellationToken, Task> showNotificationTask);

        void TurnOnNotifications();

        void TurnOffNotifications(NotificationType type);

        void HideCurrentNotification();

        IDisposable Disable();

        IDisposable Disable(NotificationType type);

        IDisposable Disable(params NotificationType[] types);
    }
}

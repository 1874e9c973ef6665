/*
 * Queues notifications with the notification service and, when the service runs one, builds its
 * view, places it on a shared canvas and waits until it finishes showing or is cancelled.
 * AddNotification only registers a factory that takes a cancellation token; the view is created
 * inside ShowNotificationAsync. After Dispose, later AddNotification calls are ignored and the
 * canvas is disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Features.InGameNotifications;
using BB.Features.InGameNotifications.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.InGameNotifications
{
    public class InGameNotificationsManager : IInGameNotificationsManager, IDisposable
    {
        private readonly IInGameNotificationViewFactory _notificationViewFactory;
        private readonly INotificationService _notificationService;

        private bool _isDisposed;

        public InGameNotificationsManager(Game game,
            IInGameNotificationViewFactory notificationViewFactory,
            INotificationService notificationService)
        {
            _notificationViewFactory = notificationViewFactory;
            _notificationService = notificationService;

            Canvas = new ScalableNode(game,
                0.8f,
                1f,
                1.3333334f,
                1.5f)
            {
                Id = "InGameNotificationsManager.Canvas"
            };
        }

        #region Implementation of IInGameNotificationsManager

        public ContainerNode Canvas { get; }

        public void AddNotification(string message, InGameNotificationIconInfo iconInfo, int durationMs = 3000)
        {
            if (_isDisposed)
            {
                return;
            }

            // Nothing is built yet; the notification and its view are created only when the
            // service invokes this lambda with a token.
            _notificationService.AddNotification(NotificationType.PredefinedNotification,
                token => ShowNotificationAsync(new InGameNotification(message, iconInfo, durationMs), token));
        }

        /// <summary>
        /// Delegates to the service for the same PredefinedNotification type that AddNotification
        /// uses.
        /// </summary>
        public void CancelNotifications()
        {
            _notificationService.TurnOffNotifications(NotificationType.PredefinedNotification);
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            _isDisposed = true;
            Canvas.Dispose();
        }

        #endregion

        private async Task ShowNotificationAsync(InGameNotification notification, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // View creation is awaited, so cancellation can arrive in the meantime; the second
            // check disposes a view that would never be shown.
            var notificationView = await _notificationViewFactory.CreateAsync(notification);

            if (token.IsCancellationRequested)
            {
                notificationView.Dispose();
                return;
            }

            var cancelled = new TaskCompletionSource<bool>();
            // On cancellation the callback takes the view off the canvas and completes the source,
            // which ends the WhenAny wait below.
            var tokenRegistration = token.Register(() =>
            {
                Canvas.RemoveChild(notificationView);
                cancelled.TrySetResult(true);
            });
            Canvas.AddChild(notificationView.Content);
            await Task.WhenAny(notificationView.ShowAsync(), cancelled.Task);

            // When cancelled, the callback has already removed the view, so the method returns
            // without repeating that step.
            if (token.IsCancellationRequested)
            {
                return;
            }

            tokenRegistration.Dispose();
            Canvas.RemoveChild(notificationView);
        }
    }
}

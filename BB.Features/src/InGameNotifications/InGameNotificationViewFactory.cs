/*
 * Creates notification views from the UI factory and fills each one with a notification's message,
 * icon and duration. CreateAsync wraps that work in a task through TaskUtils.Run so the manager
 * can await it.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.InGameNotifications;
using BB.Features.InGameNotifications.Views;
using Core.Utils;

namespace BB.Features.InGameNotifications
{
    internal class InGameNotificationViewFactory : IInGameNotificationViewFactory
    {
        private readonly IUiFactory _uiFactory;

        public InGameNotificationViewFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public Task<IInGameNotificationView> CreateAsync(InGameNotification notification)
        {
            return TaskUtils.Run(() => CreateView(notification));
        }

        private IInGameNotificationView CreateView(InGameNotification notification)
        {
            var view = _uiFactory.Create<IInGameNotificationView>();
            // The duration comes from the notification; the factory adds no default of its own.
            view.SetData(notification.Message, notification.IconInfo, notification.DurationMs);

            return view;
        }
    }
}

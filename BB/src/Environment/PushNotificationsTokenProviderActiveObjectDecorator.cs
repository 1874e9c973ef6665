/*
 * Decorator that starts the inner provider's asynchronous operations on the main thread's task
 * scheduler and hands back the inner tasks.
 */
using System.Threading.Tasks;
using BB.Notifications;
using Monosyne.Threading;

namespace BB.Environment
{
    public class PushNotificationsTokenProviderActiveObjectDecorator : IPushNotificationsTokenProvider
    {
        private readonly IPushNotificationsTokenProvider _pushNotificationsTokenProvider;
        private readonly TaskFactory _mainThreadTaskFactory;

        public PushNotificationsTokenProviderActiveObjectDecorator(IPushNotificationsTokenProvider pushNotificationsTokenProvider, IThreadEnvironment mainThreadEnvironment)
        {
            _pushNotificationsTokenProvider = pushNotificationsTokenProvider;
            // Tasks started through this factory run on the main thread's scheduler.
            _mainThreadTaskFactory = new TaskFactory(mainThreadEnvironment.TaskScheduler);
        }
        
        /// <summary>
        /// Read directly from the inner provider on the caller's thread, with no marshalling.
        /// </summary>
        public string Token => _pushNotificationsTokenProvider.Token;
        
        public Task InitializeAsync()
        {
            // StartNew returns a task of a task; Unwrap gives the inner task, so awaiting it waits
            // for initialization itself, not just for its start.
            return _mainThreadTaskFactory.StartNew(_pushNotificationsTokenProvider.InitializeAsync).Unwrap();
        }

        public Task<NotificationsStatus> GetNotificationsStatusAsync()
        {
            return _mainThreadTaskFactory.StartNew(_pushNotificationsTokenProvider.GetNotificationsStatusAsync).Unwrap();
        }
    }
}

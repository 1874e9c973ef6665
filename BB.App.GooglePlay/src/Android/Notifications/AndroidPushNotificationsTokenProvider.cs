/*
 * Supplies the Firebase push registration token, fetching it only when the user has notifications
 * enabled for the app. InitializeAsync checks the notification setting, then reads the token on a
 * background task and caches it. Token returns that cache, which stays null until initialization
 * finishes, when notifications are denied, or when fetching fails.
 */
namespace BB.App.Android.Notifications
{
    using System;
    using System.Threading.Tasks;
    using AndroidX.Core.App;
    using BB.Environment;
    using BB.Notifications;
    using BB.Utils;
    using Core.App;
    using Core.Utils;
    using Firebase.Iid;
    using XLog;
    using Task = System.Threading.Tasks.Task;

    internal class AndroidPushNotificationsTokenProvider : IPushNotificationsTokenProvider
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AndroidPushNotificationsTokenProvider));

        private readonly IActivity _activity;
        private readonly IThreadGuard _threadGuard;
        private readonly NotificationManagerCompat _notificationManager;
        
        private string _token;

        public AndroidPushNotificationsTokenProvider(IActivity activity, IThreadGuard threadGuard)
        {
            _activity = activity;
            _threadGuard = threadGuard;
            _notificationManager = NotificationManagerCompat.From(_activity.Activity.ApplicationContext);
        }

        public string Token => _token;

        /// <summary>
        /// Answered synchronously from the system notification setting for this app, then wrapped
        /// in a completed task to fit the async interface.
        /// </summary>
        public Task<NotificationsStatus> GetNotificationsStatusAsync()
        {
            return Task.FromResult(_notificationManager.AreNotificationsEnabled()
                ? NotificationsStatus.Allowed
                : NotificationsStatus.Denied);
        }

        public async Task InitializeAsync()
        {
            using (StopwatchHelper.Profile("Get push registration token", m => Log.Info(m)))
            {
                var status = await GetNotificationsStatusAsync();

                if (status == NotificationsStatus.Allowed)
                {
                    _token = await Task.Run(() => GetFcmToken());
                }
            }
        }

        private string GetFcmToken()
        {
            // The guard demands a new background thread; InitializeAsync meets this by calling
            // through Task.Run.
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.NewBackground);

            try
            {
                return FirebaseInstanceId.Instance.Token;
            }
            catch (Java.IO.IOException ex)
            {
                Log.Error("Failed to get a registration token", ex);
                // An I/O failure yields null, so Token stays null rather than the exception
                // reaching InitializeAsync.
                return null;
            }
        }
    }
}

/*
 * Posts a notification whose tap opens activity TActivity with the notification extras attached.
 * The wake lock is taken before the notification is built and released once posting ends, while
 * the notification itself comes from the supplied handler run through TaskUtils.Run.
 */
namespace BB.App.Android.Notifications
{
    using System;
    using System.Threading.Tasks;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using Core.App;
    using Core.Utils;

    internal class NotificationHandlerManager
    {
        /// <summary>
        /// Callers get no task back and continue before posting finishes; the finally block
        /// releases the wake lock whether building succeeds or throws.
        /// </summary>
        public static async void ShowNotification<TActivity>(Context context, Bundle extras, int smallIconResource,
            Func<Context, Bundle, PendingIntent, int, Notification> handler)
            where TActivity : IActivity
        {
            try
            {
                WakeLocker.Acquire(context);
                var notificationManager = NotificationManager.FromContext(context);
                var notification = await HandleAsync<TActivity>(context, extras, smallIconResource, handler);

                // Every notification uses id 1, so a new one replaces the one currently shown.
                notificationManager.Notify(1, notification);
            }
            finally
            {
                WakeLocker.Release();
            }
        }

        private static Task<Notification> HandleAsync<TActivity>(Context appContext, Bundle notificationExtras, int smallIconResource,
            Func<Context, Bundle, PendingIntent, int, Notification> handler)
            where TActivity : IActivity
        {
            var intent = new Intent(appContext, typeof(TActivity));
            intent.PutExtras(notificationExtras);
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            // Request code 0 with UpdateCurrent means each new notification's extras overwrite
            // those of the existing pending intent.
            PendingIntent pendingIntent = PendingIntent.GetActivity(appContext, 0, intent, PendingIntentFlags.UpdateCurrent);
            
            return TaskUtils.Run(() => handler(appContext, notificationExtras, pendingIntent, smallIconResource));
        }      
    }
}

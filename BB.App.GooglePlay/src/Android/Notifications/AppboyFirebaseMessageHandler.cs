/*
 * Delegates each incoming Firebase message to Braze's handler and reports whether Braze handled
 * it.
 */
namespace BB.App.Android.Notifications
{
    using global::Android.Content;
    using Com.Appboy;
    using Firebase.Messaging;

    public sealed class AppboyFirebaseMessageHandler : IFirebaseMessageHandler
    {
        public bool Handle(Context context, RemoteMessage message)
        {
            return AppboyFirebaseMessagingService.HandleBrazeRemoteMessage(context, message);
        }
    }
}

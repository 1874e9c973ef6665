/*
 * Contract for a handler given a Context and a Firebase RemoteMessage, returning a bool.
 */
using Android.Content;
using Firebase.Messaging;

namespace BB.App.Android.Notifications
{
    public interface IFirebaseMessageHandler
    {
        bool Handle(Context context, RemoteMessage message);
    }
}

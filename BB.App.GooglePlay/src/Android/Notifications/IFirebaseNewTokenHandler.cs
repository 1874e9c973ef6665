/*
 * Contract for a handler receiving a Context and a new Firebase token string.
 */
using Android.Content;

namespace BB.App.Android.Notifications
{
    public interface IFirebaseNewTokenHandler
    {
        void Handle(Context context, string token);
    }
}

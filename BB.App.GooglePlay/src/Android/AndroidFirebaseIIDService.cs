/*
 * Android service bound to the Firebase instance-ID event. When the token is refreshed, it reads
 * the current token and only writes it to the debug log.
 */
namespace BB.App.Android
{
    using global::Android.App;
    using global::Android.Util;
    using Firebase.Iid;

    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class AndroidFirebaseIIDService : FirebaseInstanceIdService
    {
        private const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token: " + refreshedToken);
        }
    }
}

/*
 * Passes each new Firebase registration token, together with the context it arrived with, to
 * AppsFlyer as the server uninstall token.
 */
namespace BB.App.Android.AppsFlyer
{
    using global::Android.Content;
    using BB.App.Android.Notifications;
    using Com.Appsflyer;

    internal sealed class AppsFlyerUninstallTokenUpdater : IFirebaseNewTokenHandler
    {
        public void Handle(Context context, string token)
        {
            AppsFlyerLib.Instance.UpdateServerUninstallToken(context, token);
        }
    }
}

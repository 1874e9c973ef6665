/*
 * An Android service, matched by the Firebase messaging event intent filter, that gives fixed
 * handler lists to the composite base class. The parameterless constructor lets Android create the
 * service. The Appboy and regulator handlers receive messages, and the AppsFlyer updater receives
 * new tokens.
 */
using Android.App;
using BB.App.Android.AppsFlyer;
using BB.App.Android.Notifications;
using Com.Appboy;

namespace BB.App.GooglePlay.Notifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public sealed class GooglePlayFirebaseMessagingService : CompositeFirebaseMessagingService
    {
        public GooglePlayFirebaseMessagingService() : base(GetMessageHandlers(), GetNewTokenHandlers())
        {
        }

        // Static because the lists must exist before the base constructor runs, when no instance
        // members are usable yet. A new array is built for each service instance.
        private static IFirebaseMessageHandler[] GetMessageHandlers()
        {
            return new IFirebaseMessageHandler[]
            {
                new AppboyFirebaseMessageHandler(),
                new RegulatorFirebaseMessageHandler<GooglePlayMainActivity>(2131492864)
            };
        }

        private static IFirebaseNewTokenHandler[] GetNewTokenHandlers()
        {
            return new IFirebaseNewTokenHandler[]
            {
                new AppsFlyerUninstallTokenUpdater(),
            };
        }
    }
}

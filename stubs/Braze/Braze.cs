// Stand-in for the Braze (Appboy) Android SDK binding (Com.Appboy.*): configuration and user are kept, nothing is sent (no network), and no push message is recognised as Braze's.
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Com.Appboy.Configuration;
using Com.Appboy.Models.Push;

namespace Com.Appboy
{
    public class Appboy : Java.Lang.Object
    {
        private static readonly Appboy Instance = new Appboy();

        private Appboy()
        {
        }

        public static IAppboyNotificationFactory CustomAppboyNotificationFactory { get; set; }

        public static AppboyConfig Config { get; private set; }

        public string CurrentUserId { get; private set; }

        public static bool Configure(Context context, AppboyConfig config)
        {
            Config = config;
            return true;
        }

        public static Appboy GetInstance(Context context) => Instance;

        public void ChangeUser(string userId)
        {
            CurrentUserId = userId;
        }
    }

    public interface IAppboyNotificationFactory : Android.Runtime.IJavaObject
    {
        Notification CreateNotification(AppboyConfigurationProvider configProvider, Context context, Bundle notificationExtras, Bundle appboyExtras);
        Notification CreateNotification(BrazeNotificationPayload payload);
    }

    /// <summary>Braze tracks sessions through these callbacks; with nothing to send, it only listens.</summary>
    public class AppboyLifecycleCallbackListener : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { }
        public void OnActivityStarted(Activity activity) { }
        public void OnActivityResumed(Activity activity) { }
        public void OnActivityPaused(Activity activity) { }
        public void OnActivityStopped(Activity activity) { }
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
        public void OnActivityDestroyed(Activity activity) { }
    }

    public static class AppboyFirebaseMessagingService
    {
        /// <summary>No Braze campaign can reach this host, so no message is Braze's: returns false.</summary>
        public static bool HandleBrazeRemoteMessage(Context context, Firebase.Messaging.RemoteMessage remoteMessage) => false;
    }
}

namespace Com.Appboy.Support
{
    public static class AppboyLogger
    {
        /// <summary>
        /// Setting this changes nothing here, because this stub writes no log; in the SDK it
        /// filters Braze's log output.
        /// </summary>
        public static int LogLevel { get; set; }
    }
}

namespace Com.Appboy.Configuration
{
    public class AppboyConfig : Java.Lang.Object
    {
        public string ApiKey { get; private set; }
        public bool IsFirebaseCloudMessagingRegistrationEnabled { get; private set; }
        public string FirebaseCloudMessagingSenderIdKey { get; private set; }
        public bool HandlePushDeepLinksAutomatically { get; private set; }
        public bool PushDeepLinkBackStackActivityEnabled { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly AppboyConfig _config = new AppboyConfig();

            public Builder SetApiKey(string apiKey) { _config.ApiKey = apiKey; return this; }
            public Builder SetIsFirebaseCloudMessagingRegistrationEnabled(bool enabled) { _config.IsFirebaseCloudMessagingRegistrationEnabled = enabled; return this; }
            public Builder SetFirebaseCloudMessagingSenderIdKey(string senderId) { _config.FirebaseCloudMessagingSenderIdKey = senderId; return this; }
            public Builder SetHandlePushDeepLinksAutomatically(bool handle) { _config.HandlePushDeepLinksAutomatically = handle; return this; }
            public Builder SetPushDeepLinkBackStackActivityEnabled(bool enabled) { _config.PushDeepLinkBackStackActivityEnabled = enabled; return this; }

            /// <summary>
            /// Build returns the builder's one config, so setters called afterwards also change
            /// configs already built; the real builder makes a new config on each Build.
            /// </summary>
            public AppboyConfig Build() => _config;
        }
    }

    public class AppboyConfigurationProvider : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored and nothing is read; the real provider reads the SDK settings
        /// from the app's resources.
        /// </summary>
        public AppboyConfigurationProvider(Context context)
        {
        }
    }
}

namespace Com.Appboy.Models.Push
{
    public class BrazeNotificationPayload : Java.Lang.Object
    {
        public BrazeNotificationPayload(Context context, AppboyConfigurationProvider configurationProvider, Bundle notificationExtras, Bundle appboyExtras)
        {
            Context = context;
            AppboyConfigurationProvider = configurationProvider;
            NotificationExtras = notificationExtras;
            AppboyExtras = appboyExtras;
        }

        public Context Context { get; }
        public AppboyConfigurationProvider AppboyConfigurationProvider { get; }
        public Bundle NotificationExtras { get; }
        public Bundle AppboyExtras { get; }
    }
}

namespace Com.Appboy.Push
{
    /// <summary>The SDK's default notification parts; this host knows none of Braze's payload fields, so each leaves the builder as it is.</summary>
    public static class AppboyNotificationUtils
    {
        public static void SetTitleIfPresent(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetContentIfPresent(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetTickerIfPresent(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetSetShowWhen(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetContentIntentIfPresent(Context context, NotificationCompat.Builder builder, Bundle notificationExtras) { }
        public static void SetDeleteIntent(Context context, NotificationCompat.Builder builder, Bundle notificationExtras) { }
        public static void SetSmallIcon(AppboyConfigurationProvider configurationProvider, NotificationCompat.Builder builder) { }
        public static void SetLargeIconIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetSoundIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetSummaryTextIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetPriorityIfPresentAndSupported(NotificationCompat.Builder builder, Bundle notificationExtras) { }
        public static void SetAccentColorIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetCategoryIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetVisibilityIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetPublicVersionIfPresentAndSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
        public static void SetNotificationBadgeNumberIfPresent(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
    }

    public static class AppboyNotificationStyleFactory
    {
        /// <summary>
        /// Leaves the builder unchanged; the SDK picks a style from the payload, such as big text
        /// or a big picture.
        /// </summary>
        public static void SetStyleIfSupported(NotificationCompat.Builder builder, BrazeNotificationPayload payload) { }
    }

    public static class AppboyNotificationActionUtils
    {
        /// <summary>
        /// Adds no buttons; the SDK adds the action buttons described in the extras.
        /// </summary>
        public static void AddNotificationActions(Context context, NotificationCompat.Builder builder, Bundle notificationExtras) { }
    }
}

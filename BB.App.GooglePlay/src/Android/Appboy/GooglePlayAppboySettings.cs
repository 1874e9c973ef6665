/*
 * Builds the Appboy library configuration once, at construction, from the base API key and the
 * dynamic config's Firebase sender id. Firebase Cloud Messaging registration and automatic push
 * deep link handling are turned on, and the deep link back stack activity is turned off.
 */
using BB.Features.Appboy;
using BB.XA.Appboy;
using Com.Appboy.Configuration;
using DynamicConfig;

namespace BB.App.Android.Appboy
{
    public sealed class GooglePlayAppboySettings : AppboySettings, IAppboyConfig
    {
        public GooglePlayAppboySettings(IDynamicConfig dynamicConfig) : base(dynamicConfig)
        {
            AppboyConfig = new AppboyConfig.Builder()
                .SetApiKey(ApiKey)
                .SetIsFirebaseCloudMessagingRegistrationEnabled(true)
                .SetFirebaseCloudMessagingSenderIdKey(dynamicConfig.Get<string>("appboy:firebase_sender_id"))
                .SetHandlePushDeepLinksAutomatically(true)
                .SetPushDeepLinkBackStackActivityEnabled(false)
                .Build();
        }

        public AppboyConfig AppboyConfig { get; }
    }
}

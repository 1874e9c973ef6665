/*
 * Reads the notification display time and the pre-round disable window once at construction, each
 * as whole seconds from dynamic config, and exposes the invite toggle as an application setting
 * that defaults to true.
 */
using System;
using BB.Features.Settings;
using DynamicConfig;

namespace BB.Features.Bsn.Notifications
{
    public class BsnNotificationsSettings : IBsnNotificationsSettings
    {
        public BsnNotificationsSettings(IDynamicConfig dynamicConfig, ApplicationSetttingsProvider applicationSetttingsProvider)
        {
            // Values are fixed for this object's lifetime; a config value of 7 gives a Duration of
            // 7 seconds.
            Duration = TimeSpan.FromSeconds(dynamicConfig.Get<int>("bsn_notifications:duration_s"));
            DisableBeforeRoundCountdown = TimeSpan.FromSeconds(dynamicConfig.Get<int>("bsn_notifications:disbale_before_round_countdown_s"));
        
            InviteNotificationEnabled = applicationSetttingsProvider.GetOrCreateProperty("InviteNotificationEnabled", true);
        }

        public TimeSpan Duration { get; }
        public TimeSpan DisableBeforeRoundCountdown { get; }
        public SettingProperty<bool> InviteNotificationEnabled { get; }
        
    }
}

using System;
using BB.Features.Settings;

namespace BB.Features.Bsn.Notifications
{
    /// <summary>
    /// Timing and the enable switch for friend notifications.
    /// </summary>
    public interface IBsnNotificationsSettings
    {
        TimeSpan Duration { get; }
        /// <summary>
        /// Notifications are held back during this span before a round countdown.
        /// </summary>
        TimeSpan DisableBeforeRoundCountdown { get; }
        SettingProperty<bool> InviteNotificationEnabled { get; }
    }
}

/*
 * Holds in-memory counters of remaining mobile piggy tooltip showings, seeded from dynamic config
 * at construction. There is one counter each for the Active and Maxed statuses and one shared
 * counter for status tooltips. Nothing here is persisted, so a new instance starts again from the
 * config values.
 */
namespace BB.Features.Piggy.Common.Data
{
    using System.Collections.Generic;
    using Communication.Dto;
    using global::DynamicConfig;

    /// <inheritdoc />
    internal class PiggyMobileNotificationsSettings : IPiggyMobileNotificationsSettings
    {
        private readonly Dictionary<PiggyStatus, int> _notificationsLeft;
        private int _statusNotificationsLeft;

        public PiggyMobileNotificationsSettings(IDynamicConfig dynamicConfig)
        {
            _notificationsLeft = new Dictionary<PiggyStatus, int>
            {
                [PiggyStatus.Active] = dynamicConfig.Get<int>("piggy:active_notifications_count"),
                [PiggyStatus.Maxed] = dynamicConfig.Get<int>("piggy:maxed_notifications_count")
            };

            _statusNotificationsLeft = dynamicConfig.Get<int>("piggy:status_tooltip_showing_count");
        }

        /// <inheritdoc />
        public int GetStatusNotificationsCount()
        {
            return _statusNotificationsLeft;
        }

        /// <inheritdoc />
        public void RedeemStatusNotification()
        {
            // The counter is not floored, so redeeming past zero makes it negative, and callers
            // that compare against zero still treat it as exhausted.
            _statusNotificationsLeft--;
        }

        /// <inheritdoc />
        public int GetNotificationsCount(PiggyStatus status)
        {
            // Statuses other than Active and Maxed report 0, so no tooltip is ever allowed for
            // them.
            return _notificationsLeft.TryGetValue(status, out var count) ? count : 0;
        }

        /// <inheritdoc />
        public void RedeemNotification(PiggyStatus status)
        {
            _notificationsLeft[status]--;
        }
    }
}

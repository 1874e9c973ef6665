/*
 * Keeps two countdowns read once from dynamic config: how many status tooltips and how many maxed
 * notifications may still be shown. Callers read a count, then redeem one showing.
 */
namespace BB.Features.Piggy.Common.Data
{
    using global::DynamicConfig;

    /// <inheritdoc />
    internal class PiggyNonMobileNotificationsSettings : IPiggyNonMobileNotificationsSettings
    {
        /// <summary>
        /// Both counters start from config and only go down. Nothing here resets them, so they last
        /// as long as this object.
        /// </summary>
        private int _statusNotificationsLeft;
        private int _maxedNotificationsLeft;

        public PiggyNonMobileNotificationsSettings(IDynamicConfig dynamicConfig)
        {
            // Reads the same config keys as the mobile settings, but keeps its own counters.
            _statusNotificationsLeft = dynamicConfig.Get<int>("piggy:status_tooltip_showing_count");
            _maxedNotificationsLeft = dynamicConfig.Get<int>("piggy:maxed_notifications_count");
        }

        /// <inheritdoc />
        public int GetStatusNotificationsCount()
        {
            return _statusNotificationsLeft;
        }

        /// <inheritdoc />
        public void RedeemStatusNotification()
        {
            _statusNotificationsLeft--;
        }

        /// <inheritdoc />
        public int GetMaxedNotificationsCount()
        {
            return _maxedNotificationsLeft;
        }

        /// <inheritdoc />
        public void RedeemMaxedNotification()
        {
            // Not floored at zero; e.g. a count of 0, redeemed once, reads as -1.
            _maxedNotificationsLeft--;
        }
    }
}

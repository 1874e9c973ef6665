/*
 * Decides on mobile whether a piggy tooltip may be shown by checking the remaining counts in the
 * mobile settings, and spends one count when a tooltip is reported as shown. Status tooltips are
 * limited to the Active and Maxed states and share a single counter, while the other tooltips use
 * a counter per status.
 */
namespace BB.Features.Piggy.Common.Data
{
    using Communication.Dto;

    /// <summary>
    /// Piggy tooltips management for mobile devices.
    /// </summary>
    internal class PiggyMobileNotificationsManager : IPiggyNotificationsManager
    {
        private readonly IPiggyMobileNotificationsSettings _settings;

        public PiggyMobileNotificationsManager(IPiggyMobileNotificationsSettings settings)
        {
            _settings = settings;
        }

        /// <inheritdoc />
        public bool CanShowStatusTooltip(PiggyStatus status)
        {
            return (status == PiggyStatus.Active || status == PiggyStatus.Maxed)
                   && _settings.GetStatusNotificationsCount() > 0;
        }

        /// <inheritdoc />
        public void SetStatusTooltipShown(PiggyStatus status)
        {
            // The status argument is ignored here, so a status tooltip for any state spends the
            // one shared counter.
            _settings.RedeemStatusNotification();
        }

        /// <inheritdoc />
        public bool CanShowTooltip(PiggyStatus status)
        {
            return _settings.GetNotificationsCount(status) > 0;
        }

        /// <inheritdoc />
        public void SetTooltipShown(PiggyStatus status)
        {
            _settings.RedeemNotification(status);
        }
    }
}

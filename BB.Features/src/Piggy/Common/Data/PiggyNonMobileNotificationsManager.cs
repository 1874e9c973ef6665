/*
 * Non-mobile counterpart of the notifications manager. Status tooltips depend only on the shared
 * status counter, whatever the status is. Regular tooltips are allowed only for Maxed, and
 * SetTooltipShown ignores every other status, so only Maxed spends a regular count.
 */
namespace BB.Features.Piggy.Common.Data
{
    using Communication.Dto;

    /// <summary>
    /// Piggy tooltips management for non mobile devices.
    /// </summary>
    internal class PiggyNonMobileNotificationsManager : IPiggyNotificationsManager
    {
        private readonly IPiggyNonMobileNotificationsSettings _settings;

        public PiggyNonMobileNotificationsManager(IPiggyNonMobileNotificationsSettings settings)
        {
            _settings = settings;
        }

        /// <inheritdoc />
        public bool CanShowStatusTooltip(PiggyStatus status)
        {
            return _settings.GetStatusNotificationsCount() > 0;
        }

        /// <inheritdoc />
        public void SetStatusTooltipShown(PiggyStatus status)
        {
            _settings.RedeemStatusNotification();
        }

        /// <inheritdoc />
        public bool CanShowTooltip(PiggyStatus status)
        {
            // For example, Active with three counts left still returns false, because the status
            // check fails first.
            return status == PiggyStatus.Maxed && _settings.GetMaxedNotificationsCount() > 0;
        }

        /// <inheritdoc />
        public void SetTooltipShown(PiggyStatus status)
        {
            if (status == PiggyStatus.Maxed)
            {
                _settings.RedeemMaxedNotification();
            }
        }
    }
}

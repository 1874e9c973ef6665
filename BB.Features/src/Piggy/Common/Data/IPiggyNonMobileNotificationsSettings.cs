/*
 * Non-mobile settings with a status counter and a separate maxed counter instead of per-status
 * counts.
 */
namespace BB.Features.Piggy.Common.Data
{
    internal interface IPiggyNonMobileNotificationsSettings
    {
        int GetStatusNotificationsCount();
        void RedeemStatusNotification();
        
        int GetMaxedNotificationsCount();
        void RedeemMaxedNotification();
    }
}

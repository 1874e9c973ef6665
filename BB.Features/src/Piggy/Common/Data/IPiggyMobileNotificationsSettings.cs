/*
 * Counts and redeems mobile notifications, with one status counter and one counter for each
 * PiggyStatus passed in.
 */
using BB.Features.Piggy.Common.Communication.Dto;

namespace BB.Features.Piggy.Common.Data
{
    internal interface IPiggyMobileNotificationsSettings
    {
        int GetStatusNotificationsCount();
        void RedeemStatusNotification();
        
        int GetNotificationsCount(PiggyStatus status);
        void RedeemNotification(PiggyStatus status);
    }
}

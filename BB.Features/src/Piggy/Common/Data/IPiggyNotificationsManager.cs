/*
 * Checks and records tooltip showings per PiggyStatus, with separate status-tooltip and plain
 * tooltip pairs.
 */
using BB.Features.Piggy.Common.Communication.Dto;

namespace BB.Features.Piggy.Common.Data
{
    public interface IPiggyNotificationsManager
    {
        bool CanShowStatusTooltip(PiggyStatus status);
        void SetStatusTooltipShown(PiggyStatus status);
        
        bool CanShowTooltip(PiggyStatus status);
        void SetTooltipShown(PiggyStatus status);
    }
}

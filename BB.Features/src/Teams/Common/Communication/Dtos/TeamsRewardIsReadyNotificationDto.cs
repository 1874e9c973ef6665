/*
 * Notification carrying the bonus type id of a ready reward.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsRewardIsReadyNotificationDto {
        public long bonusTypeId;
    }
}

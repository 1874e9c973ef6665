/*
 * Extension that copies a progressive jackpot win notification into its model field by field. fbId
 * becomes FacebookId and name becomes PlayerName, and the avatar goes through its own ToModel
 * extension.
 */
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Jackpots;
using BB.Features.User.Avatar;

namespace BB.Slots.Common.Networking.Converters.Jackpots
{
    public static class ProgressiveJackpotNotificationConverter
    {
        public static ProgressiveJackpotNotificationModel ToModel(this ProgressiveJackpotNotifyDataModel dataModel)
        {
            return new ProgressiveJackpotNotificationModel
            {
                Amount = dataModel.amount,
                FacebookId = dataModel.fbId,
                JackpotId = dataModel.jackpotId,
                PlayerId = dataModel.playerId,
                PlayerName = dataModel.name,
                Avatar = dataModel.avatar.ToModel(),
            };
        }
    }
}

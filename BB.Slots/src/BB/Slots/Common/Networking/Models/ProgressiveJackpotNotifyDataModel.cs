/*
 * Data for a progressive jackpot win notice: the winner's avatar, frame id, ids and name, plus the
 * amount and jackpot id.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Slots.Common.Networking.Models
{
    public class ProgressiveJackpotNotifyDataModel
    {
        public UserAvatarDto avatar;
        public int frameId;
        public string fbId;
        public string playerId;
        public string name;
        public int amount;
        public int jackpotId;
    }
}

/*
 * Holds a jackpot notification: the winning player's id, name, Facebook id and avatar, plus the
 * amount and the jackpot id.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Slots.Common.Networking.Models.Jackpots
{
    public class ProgressiveJackpotNotificationModel
    {
        public string PlayerId;
        public string PlayerName;
        public int Amount;
        public string FacebookId;
        public int JackpotId;
        
        public UserAvatarModel Avatar;
    }
}

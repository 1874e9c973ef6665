/*
 * Payload of the jackpot win message. The communication service converts it into
 * BigWinJackpotWinModel before raising JackpotWon.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Dto
{
    public class BigWinJackpotWinDataDto
    {
        public UserAvatarDto avatar;
        public int frameId;
        public string facebookUserId;
        public long timestamp;
        public int targetMode;
        public int meter;
        public float rate;
        public string userId;
        public string username;
        public int amount;
    }
}

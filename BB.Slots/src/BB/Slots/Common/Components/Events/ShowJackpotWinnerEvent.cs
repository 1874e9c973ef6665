/*
 * Event carrying a jackpot id plus the winner's avatar and user name; the constructor copies its
 * three arguments into public mutable fields.
 */
using BB.Controllers;
using BB.Features.User.Avatar.Models;

namespace BB.Slots.Common.Components.Events
{
    public class ShowJackpotWinnerEvent : IEvent
    {
        public int JackpotId;
        public UserAvatarModel Avatar;
        public string UserName;

        public ShowJackpotWinnerEvent(int jackpotId, UserAvatarModel avatar, string userName)
        {
            JackpotId = jackpotId;
            Avatar = avatar;
            UserName = userName;
        }
    }
}

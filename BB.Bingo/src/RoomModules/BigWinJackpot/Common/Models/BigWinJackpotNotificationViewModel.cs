/*
 * Immutable data for the win notification view. The views factory builds the avatar view from
 * Avatar and FrameId and passes the whole model to the view's SetupView.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Models
{
    internal class BigWinJackpotNotificationViewModel
    {
        public readonly int ModeId;
        public readonly UserAvatarModel Avatar;
        public readonly int FrameId;
        public readonly string Username;
        public readonly int UsernameLengthLimit;
        public readonly int Amount;

        public BigWinJackpotNotificationViewModel(
            int modeId,
            UserAvatarModel avatar,
            int frameId,
            string username,
            int usernameLengthLimit,
            int amount)
        {
            ModeId = modeId;
            Avatar = avatar;
            FrameId = frameId;
            Username = username;
            UsernameLengthLimit = usernameLengthLimit;
            Amount = amount;
        }
    }
}

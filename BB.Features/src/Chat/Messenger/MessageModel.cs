/*
 * Mutable display data for one chat message, filled in field by field; the message colour is black
 * unless another is assigned.
 */
using BB.Features.AchievementBadges.Badges;
using BB.Features.User.Avatar.Models;
using Monosyne;

namespace BB.Features.Chat.Messenger
{
    public class MessageModel
    {
        public string UserName;
        public string Message;
        public Color UserNameColor;
        public Color MessageColor = Color.Black;
        public string UserId;
        public string FbId;
        public int TurnInLevel;
        public AchievementBadgeBase AchievementBadge;
        public UserAvatarModel Avatar;
        public string MessageWithEncodedSmilies;
    }
}

/*
 * Lists chat message kinds; Unknown is zero, so an unset value reads as Unknown.
 */
namespace BB.Features.Teams.Chat.Models
{
    public enum TeamChatMessageType
    {
        Unknown = 0,
        Text = 1,
        MemberAdded = 2,
        MemberRemoved = 3,
        UserStatusChanged = 4,
        Welcome = 5,
        New = 6,
        Help = 7,
        System = 8
    }
}

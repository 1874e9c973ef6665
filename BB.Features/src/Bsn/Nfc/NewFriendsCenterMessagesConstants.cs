/*
 * Const message type keys; C# copies const values into callers at compile time.
 */
namespace BB.Features.Bsn.Nfc
{
    public static class NewFriendsCenterMessagesConstants
    {
        public const string JoinTooltipMessageType = "friendCenter.showLobbyJoinTooltip";
        public const string FriendsOnlineCountType = "friendCenter.friendsOnlineCount";
    }
}

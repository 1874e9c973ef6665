/*
 * Where a permission request comes from; Undefined is 0 and is the default.
 */
namespace BB.SocialNetwork
{
    public enum SocialNetworkPermissionRequestSource
    {
        Undefined,
        InviteFriends,
        SendGifts,
        Email,
        Sharing,
        FriendsCenter,
        FromClientMethod,
        AskAppRequestsPermissionScreen,

        // Other names callers use for the values above.
        Gifts = SendGifts,
        /// <summary>
        /// Invite, InviteFriendsPopup and InviteFriend all equal InviteFriends, which is 1.
        /// </summary>
        Invite = InviteFriends,
        InviteFriendsPopup = InviteFriends,
        InviteFriend = InviteFriends
    }
}

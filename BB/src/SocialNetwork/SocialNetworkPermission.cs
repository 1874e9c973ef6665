namespace BB.SocialNetwork
{
    /// <summary>
    /// Permissions that can be requested.
    /// </summary>
    public enum SocialNetworkPermission
    {
        Email,
        Friends,
        Sharing,
        Publish,
        AppRequests,

        // Other names callers use for the values above.
        ShowFriends = Friends,
        ReadFriends = Friends,
        FriendsFind = Friends,
        InviteFriends = AppRequests,
        PublishActions = Publish,
        friends = Friends
    }
}

namespace BB.Features.SocialNetwork.Facebook
{
    /// <summary>
    /// Where a platform feature was used from; Default covers any other place.
    /// </summary>
    public enum FacebookUsageSource
    {
        Default,
        Sharing,
        InviteFriends,
        RequestItems,
        HubFriends,
        LobbyTabFriends,
        /// <summary>A feed post asking friends for gifts: another name of the items request.</summary>
        GiftRequest = RequestItems
    }
}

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
        LobbyTabFriends
    }
}

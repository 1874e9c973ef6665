namespace BB.Features.InviteFriends
{
    /// <summary>
    /// Tabs of the invite popup.
    /// </summary>
    public enum InvitePopupTab
    {
        InviteFriendsTab,
        RallyFriendsTab,
        SearchFriendsTab,
    }
}

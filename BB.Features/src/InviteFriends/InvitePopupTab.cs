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
        // The friends center tab the map friends tutorial (BB.App Tutorial/Common/Friends) opens on.
        MyFriends,
        // The name of InviteFriendsTab that BB.App's friends panel opens the invite popup on.
        Email = InviteFriendsTab,
    }
}

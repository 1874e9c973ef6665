namespace BB.Features.InviteFriends
{
    /// <summary>
    /// Outcomes of the invite popup, including permission and update errors.
    /// </summary>
    public enum InviteFriendsPopupResult
    {
        NoPermissionsErrorOccurred,
        UpdateErrorOccurred,
        InviteSent,
        InviteErrorOccurred,
        InviteCanceled,
        // Another name callers use for the value above.
        NoPermissions = NoPermissionsErrorOccurred
    }
}

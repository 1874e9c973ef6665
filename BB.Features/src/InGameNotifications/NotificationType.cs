namespace BB.Features.InGameNotifications
{
    /// <summary>
    /// Types used to group and switch notifications off.
    /// </summary>
    public enum NotificationType
    {
        Bsn,
        PredefinedNotification,
        Teams,
        NfcPlayingFriends,
        InGameNotification,
        // The legacy map panel (BB.App Map/) disables it while the map starts.
        All,
        // The profile incentive notifications BB.App's Facelift map panel holds back while it starts.
        ProfileIncentive,
        // The notifications BB.App's OpenFriendsCenterCommand holds back while a friends tutorial runs.
        Tutorial,
        // The names BB.Bingo's room modules mute while a round runs: the Bsn friends' notifications and
        // the NFC playing-friends ones.
        FriendAvailable = Bsn,
        NfcInGameNotification = NfcPlayingFriends,
        // The in-room notifications BB.Bingo's ExplanationVideo module holds back while its video plays.
        ExplanationVideo = ProfileIncentive + 1
    }
}

namespace BB.Features.SocialNetwork.Friends.Events
{
    /// <summary>
    /// Kinds of friend events raised through IBsnFriendsEventProducer.Triggered.
    /// </summary>
    public enum BsnFriendsEventType
    {
        Added,
        InvitationSent,
        InvitationPending,
        InvitationDeclined,
        Unfriended,
        Tutorial,
        ProfileUpdated,
        // The events BB.App's friends centre reloads its page on.
        All,
        ListUpdate
    }
}

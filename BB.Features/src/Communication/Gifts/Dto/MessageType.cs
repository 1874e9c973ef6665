namespace BB.Features.Communication.Gifts.Dto
{
    /// <summary>
    /// Values start at 1.
    /// </summary>
    public enum MessageType
    {
        Gift = 1,
        Invite,
        Request,
        Generic,
        Rally,
        IncentivizedInvites,
        // The name of Invite that BB.App's friends centre sends its invitations with.
        InviteFriend = Invite
    }
}

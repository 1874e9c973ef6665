#nullable enable
namespace BB.Features.Bsn.Shared.Models
{
    /// <summary>
    /// Separator kinds that divide new invitations from pending ones in the requests list.
    /// </summary>
    public enum SeparatorType
    {
        NewInvitation,
        PendingInvitation,
        // Another name the header view uses for the new invitations' separator.
        Invitation = NewInvitation,
        // BB.App's friends centre requests: the headers of the new and the viewed invitations.
        New = NewInvitation,
        Old = PendingInvitation
    }
}

/*
 * Holds counts of new and pending invitations, with TotalInvitations summing them; the requests
 * controller compares that total with its last fetched count.
 */
namespace BB.Features.Bsn.Invitations
{
    public class InvitationsCountModel
    {
        public readonly int NewInvitations;
        public readonly int PendingInvitations;

        public InvitationsCountModel(int newInvitations, int pendingInvitations)
        {
            NewInvitations = newInvitations;
            PendingInvitations = pendingInvitations;
        }

        public int TotalInvitations => NewInvitations + PendingInvitations;
    }
}

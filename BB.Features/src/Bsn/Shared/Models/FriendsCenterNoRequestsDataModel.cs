/*
 * Marker row shown when the invitation table has no requests.
 */
namespace BB.Features.Bsn.Shared.Models
{
    public class FriendsCenterNoRequestsDataModel : IFriendsCenterInvitationTableElementModel
    {
    }
}

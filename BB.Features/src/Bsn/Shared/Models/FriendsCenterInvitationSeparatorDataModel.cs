/*
 * Marker type for a separator row in the invitation table.
 */
namespace BB.Features.Bsn.Shared.Models
{
    public class FriendsCenterInvitationSeparatorDataModel : IFriendsCenterInvitationTableElementModel
    {
    }
}

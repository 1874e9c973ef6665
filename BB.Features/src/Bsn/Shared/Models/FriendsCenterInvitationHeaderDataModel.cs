/*
 * Section header row in the invitation table, tagged with the SeparatorType it introduces.
 */
namespace BB.Features.Bsn.Shared.Models
{
    public class FriendsCenterInvitationHeaderDataModel : IFriendsCenterInvitationTableElementModel
    {
        public readonly SeparatorType Type;

        public FriendsCenterInvitationHeaderDataModel(SeparatorType type)
        {
            Type = type;
        }
    }
}

/*
 * Row model for one received invitation, copied from a FriendsCenterInvitationModel. IsColored
 * starts false until a caller sets it, and IsViewed starts as the invitation's value.
 */
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.Bsn.Shared.Models
{
    public class FriendsCenterInvitationElementDataModel : IFriendsCenterInvitationTableElementModel
    {
        public readonly FriendsCenterUserModel User;

        public bool IsColored;

        public bool IsViewed;

        public FriendsCenterInvitationElementDataModel(FriendsCenterInvitationModel invitationModel)
        {
            User = invitationModel.User;
            IsViewed = invitationModel.IsViewed;
        }
    }
}

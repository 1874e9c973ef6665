/*
 * Pending invitations with total and viewed counts, stored in the invitations count repository
 * after conversion.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterPendingInvitationsResponse :  FriendsCenterErrorResponse {
    public FriendsCenterInvitationDto[] invitations;
    public int totalCount;
    public int totalViewedCount;
  }

}

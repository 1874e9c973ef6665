/*
 * Response for one user: an invitation string, a profile and a relations array, plus whatever
 * FriendsCenterErrorResponse carries.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    public class FriendsCenterUserResponse : FriendsCenterErrorResponse
    {
        public string invitation;
        public FriendsCenterUserProfileDto profile;
        public FriendsCenterRelationDto[] relations;
    }
}

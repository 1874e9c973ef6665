/*
 * Integer error codes for exceeded friend limits and for invitations that were already accepted.
 * Because they are constants, their values are compiled into callers.
 */
namespace BB.Features.SocialNetwork.Friends.Communication
{
    public static class FriendsServiceErrorCodes
    {
        public const int AcceptFriendLimitExceeded = 6;
        public const int InviteFriendLimitExceeded = 7;
        public const int AcceptFriendAlreadyAccepted = 9;
        public const int DeclineFriendAlreadyAccepted = 10;
    }
}

/*
 * Carries a link type, referral id, channel and acceptor id array as public fields, with no logic.
 */
namespace BB.Features.LinkTrackerService
{
    internal class GetInviteFriendsLinkRequest
    {
        public string linkType;
        public string referralId;
        public string channel;
        public string[] acceptorIds;
    }
}

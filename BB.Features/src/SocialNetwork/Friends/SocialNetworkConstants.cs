/*
 * String constants for the Mitzy user: its id, its display name and the ids of the Mitzy, accept
 * and gifts buttons.
 */
namespace BB.Features.SocialNetwork.Friends
{
    public static class SocialNetworkConstants
    {
        public const string MitzyUserId = "mitzy";
        public const string MitzyName = "Mitzy";
        public const string MitzyButton = "mitzy_btn";
        public const string MitzyFriendshipAcceptButton = "accept_btn";
        public const string GiftFromMitzyButton = "gifts";
    }
}

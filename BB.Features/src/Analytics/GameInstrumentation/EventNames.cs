/*
 * String constants for game instrumentation event names, for use as eventName values.
 */
namespace BB.Features.Analytics.GameInstrumentation
{
    public static class EventNames
    {
        public const string FriendsInviteImpression = "blitz_friend_invite_impression";
        public const string FriendInviteSend = "blitz_friend_invite_send";
        public const string FastForwardInstrumentationOnKey = "blitz_fast_forward_impression";
    }
}

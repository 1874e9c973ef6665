/*
 * Builds the friend-list entry for the built-in Mitzy character: a user model that is always
 * online, has level 0, cannot be joined, always counts as an internal friend, and carries a
 * credits count. Create wraps a profile that came from the server. CreatePending makes a
 * placeholder profile from an avatar id alone and marks the invitation Pending with zero credits.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using BB.Features.User.Avatar.Models;
    using BB.Features.User.Models;
    using JetBrains.Annotations;

    public class FriendCenterMiztyModel : FriendsCenterUserModel
    {
        public readonly long CreditsCollected;

        private FriendCenterMiztyModel(
            int frameId,
            UserProfileModel profile,
            FriendsCenterInvitationStatus invitation,
            long creditCollected
        ) : base(true, 0, frameId, profile, invitation, FriendsCenterRelationsModel.MitzyRelations, FriendsCenterCityJoinModel.NotJoinable, isDynamicSize: false)
        {
            CreditsCollected = creditCollected;
        }

        public static FriendCenterMiztyModel Create([NotNull] UserProfileModel profile, int frameId, long creditsCollected)
        {
            return new FriendCenterMiztyModel(frameId, profile, FriendsCenterInvitationStatus.None, creditsCollected);
        }

        public static FriendCenterMiztyModel CreatePending(int frameId, [NotNull] string avatarId)
        {
            var profile = CreatePendingMitzyProfile(avatarId);
            return new FriendCenterMiztyModel(frameId, profile, FriendsCenterInvitationStatus.Pending, 0);
        }

        [NotNull]
        private static UserProfileModel CreatePendingMitzyProfile([NotNull] string avatarId)
        {
            // The name and id are fixed; the id matches the one the friends data converter passes
            // for a server-supplied Mitzy profile.
            return new UserProfileModel
            {
                Avatar = new UserAvatarModel(UserAvatarType.Embedded, avatarId),
                UserName = "Mitzy",
                UserId = "mitzy"
            };
        }
    }
}

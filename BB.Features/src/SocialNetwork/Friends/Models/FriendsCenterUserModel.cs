/*
 * Immutable view data for one friend-center user, combining online state, level, frame, profile,
 * invitation status, relations and city-join info. The friends data converter builds it from
 * server DTOs, and the Mitzy model derives from it.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using BB.Features.User.Models;

    public class FriendsCenterUserModel
    {
        public readonly bool IsOnline;
        public readonly int Level;
        public readonly int FrameId;
        public readonly UserProfileModel Profile;
        public readonly FriendsCenterInvitationStatus Invitation;
        public readonly FriendsCenterRelationsModel Relations;
        public readonly FriendsCenterCityJoinModel CityJoin;
        public readonly bool IsDynamicSize;

        public FriendsCenterUserModel(
            bool isOnline,
            int level,
            int frameId,
            UserProfileModel profile,
            FriendsCenterInvitationStatus invitation,
            FriendsCenterRelationsModel relations,
            FriendsCenterCityJoinModel cityJoin,
            bool isDynamicSize
            )
        {
            IsOnline = isOnline;
            Level = level;
            FrameId = frameId;
            Profile = profile;
            Invitation = invitation;
            Relations = relations;
            CityJoin = cityJoin;
            IsDynamicSize = isDynamicSize;
        }

        /// <summary>
        /// A level of 0 or below reads as no level, which is how the Mitzy entry, built with level
        /// 0, hides it.
        /// </summary>
        public bool HasLevel => Level > 0;
    }
}

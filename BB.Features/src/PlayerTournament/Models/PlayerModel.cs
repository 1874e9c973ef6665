/*
 * An immutable snapshot of one tournament participant: avatar, names, user id, rank, points,
 * segment and group, each set once in the constructor.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.PlayerTournament.Models
{
    public class PlayerModel
    {
        public readonly UserAvatarModel Avatar;
        public readonly string UserFirstName;
        public readonly string UserLastName;
        public readonly int UserId;
        public readonly int Rank;
        public readonly int Points;
        public readonly int SegmentId;
        public readonly int GroupId;

        /// <summary>
        /// The parameter order differs from the field order: userId, points and rank come before
        /// the names. Swapping the int arguments points and rank still compiles, but the values
        /// land in the wrong fields.
        /// </summary>
        public PlayerModel(UserAvatarModel avatar,
            int userId,
            int points,
            int rank,
            string userFirstName,
            string userLastName,
            int segmentId,
            int groupId)
        {
            Avatar = avatar;
            UserId = userId;
            Points = points;
            Rank = rank;
            UserFirstName = userFirstName;
            UserLastName = userLastName;
            SegmentId = segmentId;
            GroupId = groupId;
        }
    }
}

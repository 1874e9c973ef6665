/*
 * Immutable player data for the round players views, with a WinnerId derived from the player id
 * and rank when the object is built.
 */
namespace BB.Bingo.RoomModules.RoundPlayers.Common.Models
{
    using BB.Features.User.Avatar.Models;

    internal class PlayerModel
    {
        public readonly int Id;
        public readonly string Name;
        public readonly bool IsCurrentUser;
        public readonly int CityMode;
        public readonly string BadgePath;
        public readonly UserAvatarModel Avatar;
        public readonly string FrameId;
        public readonly int Rank;
        public readonly int Credits;
        public readonly string Flag;
        /// <summary>
        /// Derived from Id and Rank only; no other field affects it.
        /// </summary>
        public readonly int WinnerId;

        public PlayerModel(int id,
                           string name,
                           bool isCurrentUser,
                           int cityMode,
                           string badgePath,
                           UserAvatarModel avatarModel,
                           string frameId,
                           int rank,
                           int credits,
                           string flag)
        {
            Id = id;
            Name = name;
            IsCurrentUser = isCurrentUser;
            CityMode = cityMode;
            BadgePath = badgePath;
            Avatar = avatarModel;
            FrameId = frameId;
            Rank = rank;
            Credits = credits;
            Flag = flag;

            // Must run after Id and Rank are assigned, because it is passed those fields.
            WinnerId = GetWinnerId(Id, Rank);
        }

        private static int GetWinnerId(int id, int rank)
        {
            unchecked
            {
                // Example: id 5 and rank 2 give (391 + 5) * 23 + 2 = 9110; unchecked lets large
                // ids wrap around instead of throwing, even in a checked build.
                return (17 * 23 + id) * 23 + rank;
            }
        }
    }
}

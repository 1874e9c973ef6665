/*
 * Immutable snapshot of one player as shown on the board and in celebration popups, built by the
 * data converter from server user data.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Bingo.RoomModules.YouCanWin.Common.Models
{
    internal class YouCanWinPlayerModel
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
        /// The converter sets isCurrentUser by comparing id with the session user's id, and
        /// badgePath is null when the player's leaderboard badge is inactive. frameId stays a
        /// string and is parsed only when an avatar view is built, with unparseable values becoming
        /// 0.
        /// </summary>
        public YouCanWinPlayerModel(int id,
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
        }
    }
}

/*
 * Describes a duel participant. The current-user flag and the id let PvpDuelModel tell the user
 * from the opponent and match incoming results. Alongside them sit profile data for display and a
 * statistics object.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Pvp.Core.Models
{
    internal class PvpUserModel
    {
        public readonly bool IsCurrentUser;
        public readonly string UserId;
        public readonly PvpUserProfileModel Profile;
        /// <summary>
        /// The reference is readonly but the object can change: PvpDuelModel.ProcessResults updates
        /// its counters in place through Update.
        /// </summary>
        public readonly PvpUserStatisticModel Statistic;

        public PvpUserModel(bool isCurrentUser, string userId, PvpUserProfileModel profile, PvpUserStatisticModel statistic)
        {
            IsCurrentUser = isCurrentUser;
            UserId = userId;
            Profile = profile;
            Statistic = statistic;
        }
    }

    internal class PvpUserProfileModel
    {
        public readonly string Name;
        public readonly UserAvatarModel Avatar;
        public readonly string Flag;
        public readonly int FrameId;

        public PvpUserProfileModel(string name, UserAvatarModel avatar, string flag, int frameId)
        {
            Name = name;
            Avatar = avatar;
            Flag = flag;
            FrameId = frameId;
        }
    }
}

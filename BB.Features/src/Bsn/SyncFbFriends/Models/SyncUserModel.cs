/*
 * One friend candidate for syncing. It holds its own UserId next to the profile, which also has
 * one, plus online state, frame and level.
 */
using BB.Features.User.Avatar.Models;
using BB.Features.User.Models;

namespace BB.Features.Bsn.SyncFbFriends.Models
{
    public class SyncUserModel
    {
        public readonly string UserId;

        public readonly bool IsOnline;

        public readonly int FrameId;

        public readonly int Level;

        public readonly UserProfileModel Profile;

        /// <summary>
        /// Arguments are stored unchanged, with no null checks.
        /// </summary>
        public SyncUserModel(string userId, UserProfileModel profile, bool isOnline, int frameId, int level)
        {
            UserId = userId;
            Profile = profile;
            IsOnline = isOnline;
            FrameId = frameId;
            Level = level;
        }
    }
}

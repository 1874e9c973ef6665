/*
 * Member data for display: identity, avatar, level, online and admin flags, join time, flag,
 * friend relation, invitation, personal goal progress and reached milestone index. Everything is
 * fixed at construction except VisualProgress, which stays writable. Note the constructor takes
 * avatar second and frameId before isAdmin, which differs from the field order, so positional
 * calls must follow the parameter list.
 */
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.Common.Models
{
    public class TeamMemberModel
    {
        /// <summary>
        /// Flag value that HasFlag treats the same as having no flag.
        /// </summary>
        public const string DefaultFlag = "default";

        public readonly string UserId;
        public readonly string UserName;
        public readonly bool Online;
        public readonly int Level;
        public readonly UserAvatarModel Avatar;
        public readonly int FrameId;
        public readonly bool IsAdmin;
        public readonly long JoinedTsMs;
        public readonly string Flag;
        /// <summary>
        /// True only for a non-blank flag that is not "default"; null, whitespace and "default" all
        /// give false.
        /// </summary>
        public bool HasFlag => !string.IsNullOrWhiteSpace(Flag) && Flag != DefaultFlag;
        public readonly FriendsCenterRelationsModel Relations;
        public readonly FriendsCenterInvitationStatus Invitation;
        public readonly bool IsTeamMember;
        public readonly int PersonalGoalProgress;
        /// <summary>
        /// Set to -1 when the caller passes no index.
        /// </summary>
        public readonly int ReachedMilestoneIndex;
        public readonly bool IsUserPreviewAvailable;

        /// <summary>
        /// The only writable field; it starts from the visualProgress argument, which defaults to
        /// 0.
        /// </summary>
        public float VisualProgress;

        /// <summary>
        /// The optional arguments default to no relations, no invitation, zero personal progress,
        /// zero visual progress, reached milestone index -1 and no user preview.
        /// </summary>
        public TeamMemberModel(string userId, UserAvatarModel avatar, string userName, bool online, int level,
            int frameId, bool isAdmin, long joinedTsMs, string flag, bool isTeamMember, 
            FriendsCenterRelationsModel relations = null,
            FriendsCenterInvitationStatus invitation = FriendsCenterInvitationStatus.None,
            int personalGoalProgress = 0, float visualProgress = 0,
            int reachedMilestoneIndex = -1,
            bool isUserPreviewAvailable = false
            )
        {
            UserId = userId;
            Avatar = avatar;
            UserName = userName;
            Online = online;
            Level = level;
            IsAdmin = isAdmin;
            JoinedTsMs = joinedTsMs;
            FrameId = frameId;
            Flag = flag;
            IsTeamMember = isTeamMember;
            PersonalGoalProgress = personalGoalProgress;
            Relations = relations;
            Invitation = invitation;
            VisualProgress = visualProgress;
            ReachedMilestoneIndex = reachedMilestoneIndex;
            IsUserPreviewAvailable = isUserPreviewAvailable;
        }
    }
}

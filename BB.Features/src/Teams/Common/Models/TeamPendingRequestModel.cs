/*
 * An immutable snapshot of one pending team request, set once through the constructor.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.Common.Models
{
    public class TeamPendingRequestModel
    {
        public readonly string UserId;
        public readonly string Name;
        public readonly UserAvatarModel Avatar;
        public readonly int FrameId;
        public readonly string ClanRequestType;
        public readonly string InvitationId;
        private const string InviteTypeName = "INVITE";

        /// <summary>
        /// True only when ClanRequestType exactly equals "INVITE", an ordinal, case-sensitive
        /// comparison; a null or differently cased type gives false.
        /// </summary>
        public bool IsRequestByInvite => ClanRequestType == InviteTypeName;

        public TeamPendingRequestModel(
            string userId,
            string name,
            UserAvatarModel avatar,
            int frameId,
            string clanRequestType,
            string invitationId)
        {
            UserId = userId;
            Name = name;
            Avatar = avatar;
            FrameId = frameId;
            ClanRequestType = clanRequestType;
            InvitationId = invitationId;
        }
    }
}

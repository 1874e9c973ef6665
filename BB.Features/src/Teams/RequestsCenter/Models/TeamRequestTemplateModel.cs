/*
 * Row data for one incoming join request: the user's id, name, avatar and frame, whether the
 * request came through an invitation and which one, and whether approving is enabled.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.RequestsCenter.Models
{
    public class TeamRequestTemplateModel
    {
        public readonly string UserId;
        public readonly string Name;
        public readonly UserAvatarModel Avatar;
        public readonly int FrameId;

        public readonly bool IsRequestByInvite;
        public readonly string InvitationId;

        /// <summary>
        /// The only mutable member, so the requests table can turn approval off for every row in
        /// place.
        /// </summary>
        public bool IsEnableApprove { get; set; }

        public TeamRequestTemplateModel(
            string userId,
            string name,
            UserAvatarModel avatar,
            int frameId,
            bool isEnableApprove,
            bool isRequestByInvite,
            string invitationId)
        {
            UserId = userId;
            Name = name;
            Avatar = avatar;
            FrameId = frameId;
            IsEnableApprove = isEnableApprove;
            IsRequestByInvite = isRequestByInvite;
            InvitationId = invitationId;
        }
    }
}

/*
 * Detailed team member record: role, profile, join time in milliseconds, friend relations and
 * invitation type. TeamMemberInfoResponse is the profile part, with frame id, name, avatar, online
 * state, level and flag. TeamMemberResponse reuses it as well.
 */
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamMemberInfoDto {
        public string userId;
        public string userRole;
        public TeamMemberInfoResponse userInfo;
        public long joinedClanTsMillis;
        public FriendsCenterRelationDto[] relations;
        public string invitationType;
    }

    public class TeamMemberInfoResponse {
        public int frameId;
        public string name;
        public UserAvatarDto avatar;
        public bool online;
        public int level;
        public string flag;
    }
}

/*
 * Basic user display info: name, avatar and frame id.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamUserInfoDto {
        public string name;
        public UserAvatarDto avatar;
        public int frameId;
    }
}

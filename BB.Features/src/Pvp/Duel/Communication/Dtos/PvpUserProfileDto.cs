/*
 * Profile data: a name, an avatar DTO, a flag string and an integer frame id.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpUserProfileDto
    {
        public string name;
        public UserAvatarDto avatar;
        public string flag;
        public int frameId;
    }
}

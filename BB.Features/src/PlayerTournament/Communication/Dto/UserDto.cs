/*
 * A participant as sent by the tournament API: avatar, frame, names, rank and points.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class UserDto
    {
        public UserAvatarDto avatar;
        public int frameId;
        public string fb_user_id;
        public int user_id;
        public int tournament_id;
        public int points;
        public int rank;
        public string user_first_name;
        public string user_last_name;
        public int segment_id;
        public int group_id;
    }
}

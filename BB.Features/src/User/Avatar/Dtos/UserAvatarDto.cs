/*
 * Carries a user avatar's id and type as plain public string fields.
 */
namespace BB.Features.User.Avatar.Dtos
{
    public class UserAvatarDto
    {
        public string id;
        public string type;
    }
}

/*
 * Raw user record with name parts, email and gender. Friends, likes and permissions each come
 * wrapped in DataWrapperDto, and friend entries stay untyped objects.
 */
namespace Facebook.Common.DTO
{
    public class UserDto
    {
        public string name;
        public string last_name;
        public string first_name;
        public string id;
        public string email;
        public string gender;
        public DataWrapperDto<object[]> friends;
        public DataWrapperDto<LikeDto[]> likes;
        public DataWrapperDto<PermissionDto[]> permissions;
    }
}

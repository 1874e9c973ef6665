/*
 * One liked item, identified only by id; UserDto lists these under likes.
 */
namespace Facebook.Common.DTO
{
    public class LikeDto
    {
        public string id;
    }
}

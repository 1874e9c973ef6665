/*
 * Picture payload whose url ToFriend copies into FacebookFriend.PictureUrl.
 */
namespace Facebook.Common.DTO
{
    public class PictureDataDto
    {
        public string url;
    }
}

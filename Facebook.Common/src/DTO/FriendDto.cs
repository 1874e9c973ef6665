/*
 * Raw friend record that DataExtensions.ToFriend maps to FacebookFriend, with the picture wrapped
 * in DataWrapperDto.
 */
namespace Facebook.Common.DTO
{
    public class FriendDto
    {
        public string first_name;
        public string last_name;
        public string name;
        public string id;
        public bool installed;
        public DataWrapperDto<PictureDataDto> picture;
    }
}

/*
 * Holds one friend entry as received; FriendsListComponent copies each field and takes the picture
 * URL from picture.data.url.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.FriendsList.Dto
{
    public class FriendsListComponentFriendDto
    {
        public string id;
        
        public ulong uid;

        public string first_name;
        
        public string last_name;
        
        public string name;
        
        public DataWrapperDto<PictureDataDto> picture;
    }
}

/*
 * Turns the friend DTOs into an array of friend models on a FriendsList component. A null DTO
 * array leaves Friends null rather than empty.
 */
using System.Linq;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.FriendsList.Dto;

namespace BB.Features.FeaturedSystem.Modules.FriendsList.Components
{
    internal class FriendsListComponent : ComponentModel
    {
        public FriendsListFriendModel[] Friends;

        public FriendsListComponent(FriendsListComponentFriendDto[] friendsDtos) : base(ComponentType.FriendsList)
        {
            if (friendsDtos != null)
            {
                Friends = friendsDtos.Select(CreateFriendModel).ToArray();
            }
        }

        private static FriendsListFriendModel CreateFriendModel(FriendsListComponentFriendDto friendDto)
        {
            return new FriendsListFriendModel
            {
                Id = friendDto.id,
                Uid = friendDto.uid,
                FirstName = friendDto.first_name,
                LastName = friendDto.last_name,
                Name = friendDto.name,
                PictureUrl = friendDto.picture?.data?.url
            };
        }
    }
}

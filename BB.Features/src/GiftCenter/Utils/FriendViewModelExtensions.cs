/*
 * Builds FriendViewModel instances from friend and recipient transfer objects and fills the fields
 * those objects lack with fixed defaults. The UsersDto path also derives a gifting state and
 * supplies empty relations when none are given. ToViewModels maps a whole friends response through
 * the UsersDto path.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Friends.Dto;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar;
using BB.SocialNetwork;
using BB.Utils;

namespace BB.Features.GiftCenter.Utils
{
    public static class FriendViewModelExtensions
    {
        public static FriendViewModel ToViewModel(this UsersDto friend, FriendsCenterRelationsModel relations = null)
        {
            GiftingStateType giftingState = ResolveGiftingState(friend);
            FriendsCenterRelationsModel resultRelations = ResolveRelations(relations);
            // A null online block counts as offline.
            return new FriendViewModel(friend.userId, friend.facebookUserId,
                                       friend.userName, friend.userLastName, null,
                                       friend.online?.status ?? false,
                                       friend.lastActivity,
                                       friend.isGiftSender, 0, 0, null,
                                       friend.avatar.ToModel(),
                                       giftingState, resultRelations);
        }

        static GiftingStateType ResolveGiftingState(UsersDto friend)
        {
            int? giftingState = friend.giftingState;
            // An explicit server value wins and is cast directly to the enum; otherwise the
            // excluded flag picks Excluded, else None. Example: giftingState null and excluded
            // true gives Excluded.
            return giftingState != null ? (GiftingStateType)giftingState : friend.excluded ? GiftingStateType.Excluded : GiftingStateType.None;
        }

        static FriendsCenterRelationsModel ResolveRelations(FriendsCenterRelationsModel relations)
        {
            // An empty network list and a false flag, so the UsersDto path never hands null
            // relations to the view model.
            return relations ?? new FriendsCenterRelationsModel(new List<SocialNetworkType>(), false);
        }

        public static FriendViewModel ToViewModel(this RecipientDto dto)
        {
            // Recipients carry no presence, activity or relations data, so these are passed as
            // offline, zero and null, with gifting state None.
            return new FriendViewModel(dto.userId, dto.facebookId,
                                       dto.firstName, dto.lastName, null, false, 0,
                                       false, 0, 0, null,
                                       dto.avatar.ToModel(),
                                       GiftingStateType.None, null);
        }

        public static FriendViewModel[] ToViewModels(this GetAllFriendsResponse friendsResponse)
        {
            var viewModels =
                friendsResponse.friends.Select(x => x.ToViewModel()).ToArray(friendsResponse.friends.Length);
            return viewModels;
        }
    }
}

/*
 * Loads friends for a gift's message type, reward type and item from one of two backends, chosen
 * by the gift center setting SupportsGiftsWithoutSocialFeatures. It then converts the response to
 * view models. If the chosen response's list is null, it throws AppException, and the other
 * backend is not tried.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using Core;

namespace BB.Features.GiftCenter.Communication
{
	public class FriendsProvider : IFriendsProvider
	{
		private readonly IFriendsApi _friendsApi;
		private readonly ISocialNetworkFriendsCenterApi _socialNetworkFriendsCenterApi;
		private readonly ISocialNetworkFriendsDataConverter _friendsDataConverter;
		private readonly IGiftCenterSettings _giftCenterSettings;

		public FriendsProvider(IFriendsApi friendsApi,
		                       IGiftCenterSettings giftCenterSettings,
		                       ISocialNetworkFriendsCenterApi socialNetworkFriendsCenterApi,
		                       ISocialNetworkFriendsDataConverter friendsDataConverter)
		{
			_friendsApi = friendsApi;
			_giftCenterSettings = giftCenterSettings;
			_socialNetworkFriendsCenterApi = socialNetworkFriendsCenterApi;
			_friendsDataConverter = friendsDataConverter;
		}

		public async Task<FriendViewModel[]> GetFriendsAsync(MessageType messageType, RewardType rewardType, GiftableItem giftableItem)
		{
			if (_giftCenterSettings.SupportsGiftsWithoutSocialFeatures)
			{
				// Both branches ask for FriendsFilter.All and pass the message type, reward type
				// and item on unchanged.
				var getAllFriendsForGiftingResponse = await _socialNetworkFriendsCenterApi.GetFriendsForGiftingAsync(FriendsFilter.All, messageType, rewardType, giftableItem);
				if (getAllFriendsForGiftingResponse.friendGifts != null)
				{
					// The two responses hold their lists in different fields (friendGifts and
					// friends), so each branch uses its own conversion.
					return _friendsDataConverter.ToFriendViewModels(getAllFriendsForGiftingResponse.friendGifts);
				}
			}
			else
			{
				var friendsData = await _friendsApi.GetAllFriendsAsync(FriendsFilter.All, messageType, rewardType, giftableItem);
				if (friendsData.friends != null)
				{
					return friendsData.ToViewModels();
				}
			}

			// Reached only when the chosen branch's list is null; an empty list is returned
			// normally.
			throw new AppException("allFriendsData.friends == null");
		}
	}
}

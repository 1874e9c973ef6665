using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.Communication
{
	/// <summary>
	/// Decorator that keeps friends lists per message type, reward type and item for the life of
	/// this instance, with no expiry.
	/// </summary>
	public class FriendsCache : IFriendsProvider
	{
		private const int KeyOffset = 10000;
		
		private readonly IFriendsProvider _provider;
		
		private readonly SemaphoreSlim _inGameSemaphore = new SemaphoreSlim(1);
		private readonly Dictionary<(int, int), FriendViewModel[]> _inGameFriendsCache = new Dictionary<(int, int), FriendViewModel[]>();


		public FriendsCache(IFriendsProvider provider)
		{
			_provider = provider;
		}

		public async Task<FriendViewModel[]> GetFriendsAsync(MessageType messageType, RewardType rewardType, GiftableItem giftableItem)
		{
			// Packs both enums into one key, e.g. messageType 2 and rewardType 7 give 20007;
			// reward values of 10000 or more would collide with the next message type. The item's
			// id goes with it, as the friends the server gives depend on the item.
			var key = ((KeyOffset * (int) messageType) + (int) rewardType, giftableItem?.Id ?? 0);
			try
			{
				// Calls are serialized, so concurrent requests for a missing key fetch from the
				// provider only once. If the provider throws, nothing is cached and the semaphore
				// is still released.
				await _inGameSemaphore.WaitAsync();

				if (!_inGameFriendsCache.TryGetValue(key, out var friendsViewModels))
				{
					friendsViewModels = await _provider.GetFriendsAsync(messageType, rewardType, giftableItem);
					_inGameFriendsCache[key] = friendsViewModels;
				}

				return friendsViewModels;
			}
			finally
			{
				_inGameSemaphore.Release();
			}
		}
	}
}

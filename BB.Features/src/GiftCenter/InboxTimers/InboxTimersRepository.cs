/*
 * Stores inbox timers in memory under a lock, one per message type, reward type and item id.
 * Updated is raised outside the lock after changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.InboxTimers.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.InboxTimers
{
	internal class InboxTimersRepository : IInboxTimersRepository
	{
		public event Action Updated = delegate
		{
		};

		public InboxTimersRepository()
		{
			_sync = new object();
			_list = new Dictionary<int, InboxTimer>();
		}

		/// <summary>
		/// Replaces any timer with the same computed key.
		/// </summary>
		public void AddOrUpdate(InboxTimer timer)
		{
			int key = GenerateKey(timer.Message, timer.Reward.Type, timer.Reward.ItemId);
			lock (_sync)
			{
				_list[key] = timer;
			}
			Updated();
		}

		public InboxTimer[] List()
		{
			lock (_sync)
			{
				return _list.Values.ToArray();
			}
		}

		public void RemoveAllByType(MessageType message, RewardType reward)
		{
			List<int> list;
			lock (_sync)
			{
				list = _list.Where((KeyValuePair<int, InboxTimer> pair) => (pair.Value.Message == message) && (pair.Value.Reward.Type == reward)).Select((KeyValuePair<int, InboxTimer> pair) => pair.Key).ToList();
				foreach (int key in list)
				{
					_list.Remove(key);
				}
			}
			// Updated is raised only if something was removed, whereas Remove raises it
			// unconditionally.
			if (list.Count > 0)
			{
				Updated();
			}
		}

		public void Remove(MessageType message, RewardType reward, int itemId)
		{
			lock (_sync)
			{
				_list.Remove(GenerateKey(message, reward, itemId));
			}
			Updated();
		}

		/// <summary>
		/// Combines the three values into a hash. For example, message 1, reward 2 and item 3 give
		/// ((397 ^ 2) * 397) ^ 3 = 399 * 397 ^ 3 = 158400.
		/// </summary>
		private static int GenerateKey(MessageType message, RewardType reward, int itemId)
		{
			return ((int)message * 397 ^ (int)reward) * 397 ^ itemId;
		}

		private readonly object _sync;

		private readonly Dictionary<int, InboxTimer> _list;
	}
}

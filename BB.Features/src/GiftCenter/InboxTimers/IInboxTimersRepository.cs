/*
 * Stores inbox timers: add or update one, list all as an array, or remove one by message, reward
 * and item, or all of a type. It also raises Updated.
 */
using System;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;
using BB.Features.GiftCenter.InboxTimers.Models;

namespace BB.Features.GiftCenter.InboxTimers {
    public interface IInboxTimersRepository {
        event Action Updated;
        void AddOrUpdate(InboxTimer timer);
        InboxTimer[] List();
        void RemoveAllByType(MessageType message, RewardType reward);
        void Remove(MessageType message, RewardType reward, int itemId);
    }
}

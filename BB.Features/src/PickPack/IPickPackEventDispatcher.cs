/*
 * Callers update points, give points or update the max available item, while subscribers receive
 * balance-added, balance and max-item events.
 */
using BB.Features.Models.Rewards;
using System;

namespace BB.Features.PickPack
{
    public interface IPickPackEventDispatcher
    {
        event Action<RewardEvent, int> BalanceAdded;

        event Action<int> MaxAvailableItemUpdated;

        event Action<int> BalanceUpdated;

        void UpdatePoints(int pickPackId, int newBalance);

        void GivePoints(RewardModel reward);

        void UpdateMaxAvailableItem(int pickPackId, int maxAvailableItem);
    }
}

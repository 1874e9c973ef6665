/*
 * Records pick-pack point balances and top-item values in the featured-docks badge repository, and
 * raises matching events after each write. UpdatePoints overwrites the stored counter with an
 * absolute balance. GivePoints adds a reward's points to whatever counter already exists, and
 * first stores the item type when the reward carries a featured-dock top item. Every repository
 * call uses ItemType.PickPack with the pick-pack id, so entries for other item types are not
 * touched.
 */
using System;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.PickPack
{
    internal class PickPackEventDispatcher : IPickPackEventDispatcher
    {
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<int> BalanceUpdated = _ => { };
        public event Action<RewardEvent, int> BalanceAdded = (_, __) => { };
        public event Action<int> MaxAvailableItemUpdated = _ => { };
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public PickPackEventDispatcher(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public void UpdatePoints(int pickPackId, int newBalance)
        {
            SetFeatureDockBalance(pickPackId, newBalance);

            BalanceUpdated(newBalance);
        }

        public void GivePoints(RewardModel reward)
        {
            var pickPackId = reward.Options.PickPack.Id;

            if (reward.Options?.FeaturedDockTopItem != null)
            {
                var maxAvailableItem = reward.Options.FeaturedDockTopItem.AdditionalItemType;

                UpdateMaxAvailableItem(pickPackId, maxAvailableItem);

                MaxAvailableItemUpdated(maxAvailableItem);
            }

            UpdateFeaturedDockBalance(pickPackId, reward.Options.PickPack.Points);

            BalanceAdded(reward.Event, reward.Options.PickPack.Points);
        }

        public void UpdateMaxAvailableItem(int pickPackId, int maxAvailableItem)
        {
            _featuredDocksBadgeDataRepository.UpdateAdditionalItemType(ItemType.PickPack, pickPackId, maxAvailableItem);

            MaxAvailableItemUpdated(maxAvailableItem);
        }

        private void UpdateFeaturedDockBalance(int pickPackId, int amount)
        {
            // When no counter exists yet for this id, nothing is written and the points are not
            // used to create one. Example: a stored 10 plus an amount of 5 writes 15.
            if (_featuredDocksBadgeDataRepository.TryGetCounter(ItemType.PickPack, pickPackId, out int count))
            {
                count += amount;
                SetFeatureDockBalance(pickPackId, count);
            }
        }

        private void SetFeatureDockBalance(int pickPackId, int newValue)
        {
            _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.PickPack, pickPackId, newValue);
        }
    }
}

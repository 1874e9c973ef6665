/*
 * Applies a PvP ticket reward. It may record the top featured-dock item type as the maximum
 * available arena, then adds the reward amount to the stored PvP badge counter. It raises events
 * so listeners learn of both changes. The featured-docks badge repository holds all of this state;
 * the class itself keeps none.
 */
using System;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Pvp
{
    internal class PvpEventDispatcher : IPvpEventDispatcher
    {
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action<RewardEvent, int> TicketsAdded = (a, b) => {};
        public event Action<int> MaxAvailableArenaUpdated = a => {};

        public PvpEventDispatcher(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public void GiveTickets(RewardModel reward)
        {
            int pvpId = reward.Options.Pvp.Id;
            if (reward.Options.FeaturedDockTopItem != null)
            {
                int maxAvailableItem = reward.Options.FeaturedDockTopItem.AdditionalItemType;
                UpdateMaxAvailableArena(pvpId, maxAvailableItem);
            }
            UpdateFeaturedDockBalance(pvpId, (int) reward.Amount);
            TicketsAdded(reward.Event, (int) reward.Amount);
        }

        private void UpdateMaxAvailableArena(int pvpId, int maxAvailableItem)
        {
            _featuredDocksBadgeDataRepository.UpdateAdditionalItemType(ItemType.Pvp, pvpId, maxAvailableItem);
            MaxAvailableArenaUpdated(maxAvailableItem);
        }
        
        private void UpdateFeaturedDockBalance(int pvpId, int amount)
        {
            // Only an existing counter is changed. If none is stored for this PvP id, nothing is
            // written, though TicketsAdded still fires in GiveTickets.
            if (_featuredDocksBadgeDataRepository.TryGetCounter(ItemType.Pvp, pvpId, out var counter))
            {
                counter += amount;
                SetFeatureDockBalance(pvpId, counter);
            }
        }

        private void SetFeatureDockBalance(int pvpId, int newValue)
        {
            _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.Pvp, pvpId, newValue);
        }
    }
}

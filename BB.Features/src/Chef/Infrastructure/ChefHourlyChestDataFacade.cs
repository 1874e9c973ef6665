/*
 * Refreshes only the user tier's hourly chest in the shared session and pushes its availability
 * and next collect time to the featured-dock badge, the same way SetRestaurantData does at its
 * end.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using System;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefHourlyChestDataFacade : IChefHourlyChestDataFacade
    {
        private readonly ChefSession _session;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public ChefHourlyChestDataFacade(
            ChefSession session,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _session = session;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public void SetHourlyChestData(ChefTiersHourlyChestDto hourlyChest, DateTime timestamp)
        {
            // UserTier must already exist, since it is dereferenced here. SetRestaurantData is
            // what creates it.
            _session.UserTier.HourlyChest = hourlyChest.ToModel(timestamp);

            _featuredDocksBadgeDataRepository.UpdateBonusAvailability(
                ItemType.Chef, _session.Id, _session.UserTier.HourlyChest.Available, _session.UserTier.HourlyChest.NextCollectTime);
        }
    }
}

/*
 * Finds the next time some chef state is due to change. It gathers end, expiry and cooldown times
 * from dish promos, the restaurant, inbox timers for ingredient gifts and requests, the tier
 * reward, the golden pantry and the garden. It then picks the earliest of these times that is
 * still in the future. GetUpdateTimes is virtual, so a subclass can supply its own list of times.
 */
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.InboxTimers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefUpdateTimeProvider : IChefUpdateTimeProvider
    {
        private readonly ChefSession _chefSession;
        private readonly IInboxTimersFacade _inboxTimersFacade;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;

        public ChefUpdateTimeProvider(ChefSession chefSession, IInboxTimersFacade inboxTimersFacade,
            IChefGoldenPantryDataProvider goldenPantryDataProvider)
        {
            _chefSession = chefSession;
            _inboxTimersFacade = inboxTimersFacade;
            _goldenPantryDataProvider = goldenPantryDataProvider;
        }

        public bool TryGet(out DateTime updateTime)
        {
            var updateTimes = GetUpdateTimes();
            // Past and present times are dropped. If none remain, DefaultIfEmpty yields
            // DateTime.MinValue, which fails the check below and makes TryGet return false. For
            // example, times of now-1h, now+5m and now+2h give now+5m and true.
            updateTime = updateTimes.Where(t => t > Time.Now).DefaultIfEmpty().Min();
            return updateTime > Time.Now;
        }

        /// <summary>
        /// Returns a lazy sequence. Dish promo end times are read only when TryGet enumerates it,
        /// while the other values are read when this method runs.
        /// </summary>
        protected virtual IEnumerable<DateTime> GetUpdateTimes()
        {
            var updateTimes = _chefSession
                .Restaurant.AllDishes.Values
                .Where(d => d.Promo != null)
                .Select(d => d.Promo.EndTime);

            var promoEndTime = _chefSession.Restaurant.EndTime;

            var ingredientGiftExpirationTime = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Gift,
                BB.Features.Models.Rewards.RewardType.ChefIngredient, 0);

            var ingredientRequestExpirationTime = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Request,
                BB.Features.Models.Rewards.RewardType.ChefIngredient, 0);

            var chefRewardUpdateTime = _chefSession.UserTier.ExtraDishReward.EndTime;

            updateTimes = updateTimes.Concat(new[]
            {
                promoEndTime, ingredientGiftExpirationTime, ingredientRequestExpirationTime, chefRewardUpdateTime
            });

            var goldenPantryUpdateTime = _goldenPantryDataProvider.Model.PantryPassBenefit;
            if (goldenPantryUpdateTime != null)
            {
                // An active pass adds its end time and an inactive one adds its cooldown time,
                // never both.
                updateTimes = updateTimes.Concat(goldenPantryUpdateTime.IsActive
                    ? new[] {goldenPantryUpdateTime.EndTime}
                    : new[] {goldenPantryUpdateTime.CooldownTime});
            }

            var gardenUpdateTime = _chefSession.GardenStatus;
            if (gardenUpdateTime != null)
            {
                updateTimes = updateTimes.Concat(new[]
                {
                    gardenUpdateTime.NextWateringTime
                });
            }

            var gardenWateringUpdateTime = _chefSession.GardenWatering;
            if (gardenWateringUpdateTime != null)
            {
                // This branch requires the watering status to have a non-null Promo, because its
                // expiration time is read directly.
                updateTimes = updateTimes.Concat(new[]
                {
                    gardenWateringUpdateTime.AutoWateringEndTime,
                    gardenWateringUpdateTime.AutoWateringTurnOnTime,
                    gardenWateringUpdateTime.WateringMultiplierEndTime,
                    gardenWateringUpdateTime.Promo.ExpirationTime
                });
            }

            return updateTimes;
        }
    }
}

/*
 * Copies a full chef server response into the shared ChefSession. It rebuilds the restaurant,
 * config, user tier and leaderboard every time, but replaces the garden, mission, watering and
 * stamp-card data only when the response carries them. The trade offer is always rebuilt, falling
 * back to an empty offer. After the session is written, the injected response processors run and
 * the current category and dish are re-pointed at the new restaurant's models. The inbox gift
 * timers and the featured-dock badges are then brought in line with the new tier limits and hourly
 * chest.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure
{
    [SuppressMessage("ReSharper", "LocalNameCapturedOnly")]
    internal class ChefDataFacade : IChefDataFacade
    {
        /// <summary>
        /// Shared session state. SetRestaurantData overwrites most of it, and UpdateCurrentModels
        /// reads it back.
        /// </summary>
        private readonly ChefSession _session;
        private readonly IChefTutorialStepsHandler _tutorialStepsHandler;
        private readonly IInboxTimersRepository _inboxTimersRepository;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        /// <summary>
        /// Extra handlers, each given the raw response once the built-in session fields are
        /// written.
        /// </summary>
        private readonly IChefResponseProcessor[] _chefResponseProcessors;
        private readonly IRestaurantModelFactory _restaurantModelFactory;
        private readonly IChefSpecialDishStampCardModelConverter _createSpecialDishStampCardModelConverter;
        private readonly IChefTradeOfferModelConverter _tradeOfferModelConverter;

        public ChefDataFacade(
            ChefSession session,
            IChefTutorialStepsHandler tutorialStepsHandler,
            IInboxTimersRepository inboxTimersRepository,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
            IChefResponseProcessor[] chefResponseProcessors,
            IRestaurantModelFactory restaurantModelFactory,
            IChefSpecialDishStampCardModelConverter createSpecialDishStampCardModelConverter,
            IChefTradeOfferModelConverter tradeOfferModelConverter)
        {
            _session = session;
            _tutorialStepsHandler = tutorialStepsHandler;
            _inboxTimersRepository = inboxTimersRepository;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _chefResponseProcessors = chefResponseProcessors;
            _restaurantModelFactory = restaurantModelFactory;
            _createSpecialDishStampCardModelConverter = createSpecialDishStampCardModelConverter;
            _tradeOfferModelConverter = tradeOfferModelConverter;
        }

        public void SetRestaurantData(ChefResponseDtoBase response)
        {
            // Impressed dishes are reset on every response rather than merged.
            _session.ImpressedDishes.Clear();

            var restaurantDto = response.restaurant;
            // The previous restaurant's CompletionProgress is passed in so it can carry across
            // refreshes. It is null on the first response.
            _session.Restaurant = _restaurantModelFactory.Create(
                response.restaurantConfig, restaurantDto, _session.Restaurant?.CompletionProgress);

            _session.Config = new ChefConfigModel(response.chefConfig.bannerIntervalMs,
                response.chefConfig.maxBingoMode, response.chefConfig.giftTitle, response.chefConfig.giftMessage);

            // The old tier id must be read before UserTier is replaced. It is 0 when no tier
            // existed yet.
            _session.PreviousUserTierId = _session.UserTier?.Id ?? 0;
            var leaderBoardConfigDto = response.leaderBoard;
            // The current UserTier is passed to the factory alongside the new DTOs and the
            // response timestamp.
            _session.UserTier = ChefUserTierModelFactory.Create(
                response.tier,
                response.hourlyChest,
                response.extraDishReward,
                response.giftingLimitations,
                leaderBoardConfigDto.currentChefPointsAmount,
                response.Timestamp,
                _session.UserTier);
            _session.LeaderBoardConfig = new ChefLeaderBoardConfig(
                leaderBoardConfigDto.currentChefPointsAmount,
                leaderBoardConfigDto.nextTierPointsAmount,
                leaderBoardConfigDto.isTierUpHappened);

            // When gardenStatus is absent, the session keeps its earlier garden status and the
            // badge is not touched.
            if (response.gardenStatus != null)
            {
                _session.GardenStatus =
                    ChefGardenStatusModelConverter.Convert(response.gardenStatus, response.Timestamp);

                _featuredDocksBadgeDataRepository.UpdateGardenStatus(ItemType.Chef, _session.Id, _session.GardenStatus);
            }

            var missionDto = response.mission;
            // The mission works the same way: it is updated along with its badge only when
            // present, and is otherwise left as it was.
            if (missionDto != null)
            {
                _session.Mission = ChefMissionModelConverter.Convert(missionDto, response.Timestamp);
                _featuredDocksBadgeDataRepository.UpdateChefMissionStatus(ItemType.Chef, _session.Id, _session.Mission);
            }
            
            // A missing offer, or one without ingredients, becomes ChefTradeOfferModel.Empty. The
            // conversion reads Restaurant.AllIngredients, so it must come after the restaurant is
            // rebuilt above.
            _session.TradeOffer = response.tradingOffer?.ingredients == null
                ? ChefTradeOfferModel.Empty
                : _tradeOfferModelConverter.Convert(response.tradingOffer, _session.Restaurant.AllIngredients);

            var dtoGardenWatering = response.watering;
            if (dtoGardenWatering != null)
            {
                _session.GardenWatering = ChefGardenModelConverter.Convert(dtoGardenWatering, response.Timestamp);
            }

            // The stamp card needs both the special-dish config and the restaurant's special-dish
            // state.
            var specialDishStampCard = response.restaurant.specialDishStampCard;
            if (specialDishStampCard != null)
            {
                _session.SpecialDishStampCard =
                    _createSpecialDishStampCardModelConverter.Convert(
                        specialDishStampCard, 
                        response.restaurantConfig.specialDish, 
                        response.restaurant.specialDish);
            }
        
            // The processors run after every session field above is set and before the current
            // models are re-resolved.
            _chefResponseProcessors.ForEach(p => p.Process(response));

            // This step depends on the new Restaurant, so it cannot move above the restaurant
            // rebuild.
            UpdateCurrentModels();

            _tutorialStepsHandler.Handle(response.restaurant.tutorialSteps);

            // A non-zero send allowance clears all pending gift timers for chef ingredients. A
            // zero allowance leaves them in place.
            if (_session.UserTier.GiftingLimitations.IngredientSendAmount != 0)
            {
                _inboxTimersRepository.RemoveAllByType(MessageType.Gift, RewardType.ChefIngredient);
            }

            // The request allowance is handled the same way, for request timers.
            if (_session.UserTier.GiftingLimitations.IngredientRequestAmount != 0)
            {
                _inboxTimersRepository.RemoveAllByType(MessageType.Request, RewardType.ChefIngredient);
            }

            // The featured-dock badge always gets the fresh hourly-chest availability and next
            // collect time.
            _featuredDocksBadgeDataRepository.UpdateBonusAvailability(
                ItemType.Chef, _session.Id, _session.UserTier.HourlyChest.Available, _session.UserTier.HourlyChest.NextCollectTime);
        }

        /// <summary>
        /// Swaps the session's current category and dish for the matching instances in the rebuilt
        /// restaurant, looked up by id. For example, if category 3 still exists, the new category 3
        /// model replaces the old one. If category 3 is gone, or none was selected, the latest
        /// unlocked category is used.
        /// </summary>
        private void UpdateCurrentModels()
        {
            if (_session.CurrentCategory != null &&
                _session.Restaurant.AllCategories.TryGetValue(_session.CurrentCategory.Id, out var category))
            {
                _session.CurrentCategory = category;
            }
            else
            {
                _session.CurrentCategory = _session.Restaurant.LatestUnlockedCategory;
            }

            // Only a dish that was already selected is re-resolved. A null dish stays null.
            if (_session.CurrentDish != null)
            {
                if (_session.Restaurant.AllDishes.TryGetValue(_session.CurrentDish.Id, out var dish))
                {
                    _session.CurrentDish = dish;
                }
                else
                {
                    // If the dish vanished, the highlighted dish of the current category is used.
                    // That category was refreshed just above, so the two steps must stay in this
                    // order.
                    _session.CurrentDish = _session.CurrentCategory.HighlightedDish;
                }
            }
        }
    }
}

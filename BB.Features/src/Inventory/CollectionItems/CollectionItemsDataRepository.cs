/*
 * Builds view models and info objects for collection items. Each public method creates a city
 * facade from the factory with the stored game session. GetViewModels takes the items of one tier
 * and GetCollectionItemModels takes items from the caller; both pass them to
 * GetViewModelsInternal, which combines each item's tier state, city data and gift settings.
 * GetCollectionItemInfo maps an item id to a city through static data, checks that the cities
 * repository has that city, then searches all of its tiers for the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Bsn;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.GiftCenter;
using BB.Features.Models.Collections;
using BB.Features.Inventory.CollectionItems.Models;

namespace BB.Features.Inventory.CollectionItems
{
    public class CollectionItemsDataRepository : ICollectionItemsDataRepository
    {
        private readonly GameSession _gameSession;
        /// <summary>
        /// Called once per public method call; facades are not kept between calls.
        /// </summary>
        private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;

        public CollectionItemsDataRepository(GameSession gameSession,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            IGiftCenterSettings giftCenterSettings,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository)
        {
            _gameSession = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
            _giftCenterSettings = giftCenterSettings;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
        }

        public CollectionItemViewModel[] GetViewModels(int cityId, int tierNumber)
        {
            ICityFacade cityFacade = _cityFacadeFactory(cityId, _gameSession);
            // Only the items of the requested tier are converted, but the flags still compare each
            // item against the city's current tier.
            IReadOnlyList<CollectionItem> collectionItems = cityFacade.TiersInfo.GetTier(tierNumber).CollectionItems;

            return GetViewModelsInternal(cityFacade, collectionItems);
        }
        
        public CollectionItemViewModel[] GetCollectionItemModels(int cityId, CollectionItem[] collectionItems)
        {
            ICityFacade cityFacade = _cityFacadeFactory(cityId, _gameSession);

            return GetViewModelsInternal(cityFacade, collectionItems);
        }

        public CollectionItemInfo GetCollectionItemInfo(int collectionItemId)
        {
            // The city id comes from the static mapping, and it counts only if the cities
            // repository contains that city.
            if (TryGetCityIdByCollectionItemId(collectionItemId, out int cityId))
            {
                ICityFacade cityFacade = _cityFacadeFactory(cityId, _gameSession);
                ITier targetTier = FindTierByCollectionItemId(cityFacade.TiersInfo, collectionItemId);
                if (targetTier != null)
                {
                    // First cannot throw here, because FindTierByCollectionItemId returns only a
                    // tier that holds an item with this id.
                    CollectionItem collectionItem = targetTier.CollectionItems.First(x => x.Id == collectionItemId);
                    return new CollectionItemInfo(collectionItem, cityFacade.City);
                }
            }

            // Returns null when the item has no mapping, its city is unknown to the cities
            // repository, or none of that city's tiers holds it.
            return null;
        }
        
        private bool TryGetCityIdByCollectionItemId(int collectionItemId, out int cityId)
        {
            // Both checks must pass; an item mapped to a city the repository lacks is treated as
            // unmapped.
            if (_staticDataRepository.CollectionItemsToCitiesMapping.TryGetValue(collectionItemId, out int mappedCityId) &&
                _citiesRepository.Contains(mappedCityId))
            {
                cityId = mappedCityId;
                return true;
            }

            // On failure, cityId is 0, so callers must check the return value rather than the id.
            cityId = 0;
            return false;
        }
        
        private CollectionItemViewModel[] GetViewModelsInternal(ICityFacade cityFacade, IEnumerable<CollectionItem> collectionItems)
        {
            var viewModels = new List<CollectionItemViewModel>();
            // Read once per call and used for IsRequestable and IsFromCurrentCollectionTier on
            // every item.
            ITier currentTier = cityFacade.TiersInfo.GetCurrentTier();
            CityModel city = cityFacade.City;

            foreach (CollectionItem collectionItem in collectionItems)
            {
                // Each item's own tier is looked up by its CollectionNumber; that tier sets
                // ShowBasedOnAmount and IsAllTierCollectionItemsCompleted.
                ITier currentCollectionItemTier = cityFacade.TiersInfo.GetTier(collectionItem.CollectionNumber);

                // Example with current tier 2: an item of collection 1 is requestable but not from
                // the current tier, an item of collection 2 is both, and an item of collection 3
                // is neither. IsRare comes from the city's current level, so every item in one
                // call gets the same value.
                viewModels.Add(new CollectionItemViewModel(collectionItem, city.CollectionType)
                {
                    Id = collectionItem.Id,
                    HasItemCityMultipleCollections = cityFacade.TiersInfo.HasMultipleCollections,
                    IsItemCitySeries = city.IsSeries,
                    ShowBasedOnAmount = currentCollectionItemTier.IsInRecompleteState(),
                    ItemCityType = city.Type,
                    ItemCityId = city.Id,
                    IsAllTierCollectionItemsCompleted = currentCollectionItemTier.IsCompleted(),
                    IsRequestable = collectionItem.CollectionNumber <= currentTier.Number,
                    IsRare = GetRarity(cityFacade),
                    ResourcePath = $"dynamic/features/collections/{collectionItem.Id}/collection.object",
                    SupportsGiftCenter = _giftCenterSettings.SupportsGiftCenter,
                    SupportsGiftRequests = !_bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled,
                    IsGiftContainerShifted = cityFacade.SupportsStars,
                    IsFromCurrentCollectionTier = currentTier.Number == collectionItem.CollectionNumber
                });
            }

            return viewModels.ToArray();
        }

        /// <summary>
        /// Rarity belongs to the current tier's current city level, not to the item, and it is
        /// evaluated again for each item.
        /// </summary>
        private static bool GetRarity(ICityFacade cityFacade)
        {
            ITier currentTier = cityFacade.TiersInfo.GetCurrentTier();
            return currentTier.GetCurrentCityLevel().IsRare;
        }

        /// <summary>
        /// Returns the first tier, in GetAllTiers order, that holds an item with this id, or null
        /// if none does.
        /// </summary>
        private static ITier FindTierByCollectionItemId(ITiersInfo tiersInfo, int collectionItemId)
        {
            return tiersInfo.GetAllTiers()
                .FirstOrDefault(t => t.CollectionItems.Any(x => x.Id == collectionItemId));
        }
    }
}

/*
 * Builds the tiers of a city as a dictionary keyed by tier number. Create picks one of four
 * layouts. With no tier models, tiers come from the city's flat level list, either one per
 * collection number or a single Bronze tier when there are no collection items. With tier models,
 * there is one tier per collection number matched to its model, or a single tier holding every
 * model's levels. Create stores the city's lock info and each builder stores the locked-city
 * fallback level in fields that every tier built in that call receives, so each call overwrites
 * them.
 */
using System;
using BB.Features.City.LockInfo;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.City.Tiers
{
    public class TiersFactory : ITiersFactory
    {
        private readonly ICityLockInfoFactory _cityLockInfoFactory;
        
        private ICityLockInfo _cityLockInfo;
        /// <summary>
        /// Set by the builder methods before any tier is created; every tier from one Create call
        /// shares it.
        /// </summary>
        private CityLevelInfo _cityLevelForLockedCity;
        
        public TiersFactory(ICityLockInfoFactory cityLockInfoFactory)
        {
            _cityLockInfoFactory = cityLockInfoFactory;
        }

        public IReadOnlyDictionary<int, ITier> Create(CityModel cityModel, IReadOnlyList<CollectionItem> collectionItems, GameSession gameSession)
        {
            // Must run before any branch, since every Tier constructor call reads this field.
            _cityLockInfo = _cityLockInfoFactory.Create(cityModel, gameSession);
            
            if (!cityModel.Tiers.Any())
            {
                return CreateBasedOnCityLevels(cityModel, collectionItems, gameSession);
            }

            return CreateBasedOnTierModels(cityModel, collectionItems, gameSession);
        }

        private IReadOnlyDictionary<int, ITier> CreateBasedOnCityLevels(CityModel cityModel,
            IReadOnlyList<CollectionItem> collectionItems, GameSession gameSession)
        {
            // Set here before the builders below read it for each tier.
            _cityLevelForLockedCity = GetCityLevelForLockedCity(cityModel.CityLevels);
            
            if (collectionItems.Any())
            {
                return CreateBasedOnCityLevelsAndCollections(cityModel, collectionItems, gameSession);
            }

            return CreateBasedOnCityLevelsWithoutCollections(cityModel, gameSession);
        }

        private IReadOnlyDictionary<int, ITier> CreateBasedOnCityLevelsAndCollections(CityModel cityModel,
            IReadOnlyList<CollectionItem> collectionItems, GameSession gameSession)
        {
            var result = new Dictionary<int, ITier>();
            // The highest collection number marks the tier that absorbs all higher levels.
            var lastCollectionNumber = collectionItems.Max(x => x.CollectionNumber);
            // Grouping gives one tier per distinct collection number, keyed by that number.
            foreach (var kvp in collectionItems.GroupBy(x => x.CollectionNumber).ToDictionary(x => x.Key, x => x.ToList()))
            {
                var collectionNumber = kvp.Key;
                var tier = CreateTier(collectionNumber, lastCollectionNumber, cityModel, kvp.Value, gameSession);
                result.Add(kvp.Key, tier);
            }
            
            return result;
        }

        private ITier CreateTier(int collectionNumber, int lastCollectionNumber, CityModel cityModel,
            IReadOnlyList<CollectionItem> collectionItems, GameSession gameSession)
        {
            // Ordinary tiers take only the level equal to their number, while the last tier takes
            // every level from its number upward. Example: collections 1 to 3 and levels 1 to 5
            // give tier 3 levels 3, 4 and 5, so it supports recomplete.
            CityLevelInfo[] cityLevels = cityModel.CityLevels
                .Where(x => collectionNumber == lastCollectionNumber
                    ? x.Level >= collectionNumber
                    : x.Level == collectionNumber)
                .ToArray();

            // The name is the CityTier member for the number, or null when none matches, as
            // Enum.GetName returns; number and collection number are both the collection number.
            TierModel tierModel = new TierModel(Enum.GetName(typeof(CityTier), collectionNumber), collectionNumber, collectionNumber, cityLevels);
            return new Tier(cityModel, tierModel, collectionItems, _cityLevelForLockedCity, gameSession, _cityLockInfo);
        }

        private IReadOnlyDictionary<int, ITier> CreateBasedOnTierModels(CityModel cityModel,
            IReadOnlyList<CollectionItem> collectionItems, GameSession gameSession)
        {
            // The fallback level is chosen across the levels of all tier models.
            _cityLevelForLockedCity = GetCityLevelForLockedCity(cityModel.Tiers.SelectMany(x => x.CityLevels).ToArray());
            
            if (collectionItems.Any())
            {
                return CreateBasedOnTierModelsAndCollections(cityModel, collectionItems, gameSession);
            }

            return GetTiersBasedOnlyOnCityLevels(cityModel, gameSession);
        }

        private IReadOnlyDictionary<int, ITier> GetTiersBasedOnlyOnCityLevels(CityModel cityModel, 
            GameSession gameSession)
        {
            // Without collection items, a single tier uses the lowest-numbered model's name and
            // numbers but holds the levels of all models.
            var tierModel = cityModel.Tiers.OrderBy(x => x.Number).First();
            var levels = cityModel.Tiers.SelectMany(x => x.CityLevels).ToArray();
            var newTierModel = new TierModel(tierModel.Name, tierModel.Number, tierModel.CollectionNumber, levels);
            var tier = new Tier(cityModel, newTierModel, new List<CollectionItem>(), _cityLevelForLockedCity,
                gameSession, _cityLockInfo);
            return new Dictionary<int, ITier>
            {
                [tier.Number] = tier
            };
        }

        private IReadOnlyDictionary<int, ITier> CreateBasedOnTierModelsAndCollections(CityModel cityModel,
            IReadOnlyList<CollectionItem> collectionItems, GameSession gameSession)
        {
            var result = new Dictionary<int, ITier>();
            var lastCollectionNumber = collectionItems.Max(x => x.CollectionNumber);
            foreach (var kvp in collectionItems.GroupBy(x => x.CollectionNumber).ToDictionary(x => x.Key, x => x.ToList()))
            {
                var collectionNumber = kvp.Key;
                // First throws when no tier model has this collection number, so every collection
                // number needs a model.
                var tierModel = cityModel.Tiers.First(x => x.CollectionNumber == collectionNumber);
                // The last collection's tier is rebuilt to hold the levels of its model and all
                // higher-numbered models, like the last tier in the city-levels path.
                if (lastCollectionNumber == collectionNumber)
                {
                    var levels = cityModel.Tiers.Where(x => x.Number >= tierModel.Number)
                        .SelectMany(x => x.CityLevels).ToArray();
                    tierModel = new TierModel(tierModel.Name, tierModel.Number, tierModel.CollectionNumber, levels);
                }
                // Keyed by the model's Number, which may differ from the collection number.
                result.Add(tierModel.Number, new Tier(cityModel, tierModel, collectionItems.Where(x => x.CollectionNumber == tierModel.CollectionNumber).ToList(), _cityLevelForLockedCity,
                    gameSession, _cityLockInfo));
            }
            
            return result;
        }
        
        private IReadOnlyDictionary<int, ITier> CreateBasedOnCityLevelsWithoutCollections(CityModel cityModel, GameSession gameSession)
        {
            var result = new Dictionary<int, ITier>();
            // A fixed tier 1 named Bronze, with all city levels and no items.
            TierModel tierModel = new TierModel("Bronze", number: 1, collectionNumber: 1, cityModel.CityLevels);
            Tier tier = new Tier(cityModel, tierModel, new List<CollectionItem>(), _cityLevelForLockedCity, gameSession, _cityLockInfo);
            result.Add(1, tier);

            return result;
        }

        private static CityLevelInfo GetCityLevelForLockedCity(CityLevelInfo[] cityLevels)
        {
            // Sorting by Level first hands MinBy the levels in ascending Level order; the result
            // is a level with the lowest PlayerLevel.
            return cityLevels
                .OrderBy(x => x.Level)
                .MinBy(x => x.PlayerLevel);
        }
    }
}

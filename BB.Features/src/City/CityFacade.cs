/*
 * Wraps one city's static model and combines it with per-player server data, session state,
 * dynamic config and the tier, lock and stars factories. Together these answer the questions the
 * UI asks about a city: lock and availability state, visibility, cost, neighbouring cities in the
 * bingo sequence, the bonus city and level rewards. The model, lock info, tiers info, collection
 * and time-limit window are captured once in the constructor. IsAvailable, IsHidden,
 * RequiresUpdate and GetCost read the repositories or the session again on every call. Bonus-city
 * facades are built from the same dependencies, so they share this facade's session.
 */
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Stars.Models;
using BB.MonosyneExt;
using System;
using System.Linq;
using XLog;

namespace BB.Features.City
{
    using Models;
    using Tiers;
    using LockInfo;
    using global::DynamicConfig;
    using CityEvents;
    using Stars;
    using FeaturedSystem;
    using FeaturedSystem.Features.Model;
    using FeaturedSystem.Triggering;
    
    /// <summary>
    /// The <see cref="ICityFacade"/> implementation.
    /// </summary>
    class CityFacade : ICityFacade
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CityFacade));
        
        public string Name => City.Name;
        public CityType Type => City.Type;
        
        public CityModel City { get; }
        public BB.Features.Models.Collections.Collection Collection { get; }
        public ITiersInfo TiersInfo { get; }
        
        /// <summary>
        /// Locked, IsUnlockedByLevel, UnlockLevel and UnlocksNextCity all read the lock info that
        /// the constructor builds once from this model and session.
        /// </summary>
        public bool Locked => _cityLockInfo.Locked;

        public bool IsUnlockedByLevel => _cityLockInfo.IsUnlockedByLevel;
        
        public int UnlockLevel => _cityLockInfo.UnlockLevel;

        public bool UnlocksNextCity => _cityLockInfo.UnlocksNextCity;
        
        /// <summary>
        /// Read live from the session's active-city map, so unlike the lock state it follows
        /// changes made after construction.
        /// </summary>
        public bool IsAvailable => _session.ActiveCities.ContainsKey(City.Id);
        
        /// <summary>
        /// For city 12 this yields dynamic/&lt;type
        /// string&gt;/city_12/postcard_map/postcard.object; the small variant differs only in its
        /// last two path segments.
        /// </summary>
        public string PostcardAssetPath =>
            $"dynamic/{City.TypeAsString()}/city_{City.Id}/postcard_map/postcard.object";
        
        public string SmallPostcardAssetPath =>
            $"dynamic/{City.TypeAsString()}/city_{City.Id}/postcard_small/postcard_small.object";

        public bool IsTimeLimited
        {
            get
            {
                var timeLimitedCityMaxDays = _maxLimitedCityDays;

                // An end timestamp of zero or less means the city has no end. Otherwise the
                // remaining time is compared with the configured window: with a 7-day window, an
                // end 3 days away gives true and one 10 days away gives false. An end already past
                // gives a negative span, which is also below the window.
                return City.EndUnixTimestamp > 0 
                       && City.EndUnixTimestamp.ToDateTime() - Time.Now < timeLimitedCityMaxDays;
            }
        }

        /// <summary>
        /// Needs both the type and the category to be Bingo, whereas SupportsStars checks only the
        /// category.
        /// </summary>
        public bool IsBingoMapCity => Type == CityType.Bingo && City.Category == CityCategory.Bingo;

        public bool SupportsStars => City.Category == CityCategory.Bingo;

        public bool SupportsBonusRoomOnMap => City.Type != CityType.Bingo;

        readonly ICitiesRepository _citiesRepository;
        readonly ICityDataRepository _cityDataRepository;
        readonly IStaticDataRepository _staticDataRepository;
        readonly GameSession _session;
        readonly Func<int, ICityEventsProvider> _cityEventsProviderFactory;
        readonly IDynamicConfig _dynamicConfig;
        readonly IFeaturesFetcher _featuresFetcher;
        /// <summary>
        /// Filled once in the constructor from city:time_limited_city_max_days, so later config
        /// changes do not reach an existing instance.
        /// </summary>
        readonly TimeSpan _maxLimitedCityDays;
        readonly Func<int, GameSession, ITiersInfo> _tiersInfoFactory;
        readonly ICityLockInfoFactory _cityLockInfoFactory;
        readonly ICityLockInfo _cityLockInfo;
        readonly IStarsProgressInfoFactory _starsProgressInfoFactory;
        
        public CityFacade(
            int cityId, 
            ICitiesRepository citiesRepository, 
            ICityDataRepository cityDataRepository, 
            IStaticDataRepository staticDataRepository, 
            GameSession session,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            IDynamicConfig dynamicConfig,
            IFeaturesFetcher featuresFetcher,
            Func<int, GameSession, ITiersInfo> tiersInfoFactory,
            ICityLockInfoFactory cityLockInfoFactory,
            IStarsProgressInfoFactory starsProgressInfoFactory)
        {
            // The model is fetched first because the lock info, collection and tiers info below
            // are all built from it or its Id.
            var cityModel = citiesRepository.Get(cityId);
            
            City = cityModel;
            _citiesRepository = citiesRepository;
            _cityDataRepository = cityDataRepository;
            _staticDataRepository = staticDataRepository;
            _session = session;
            _dynamicConfig = dynamicConfig;
            _featuresFetcher = featuresFetcher;
            _tiersInfoFactory = tiersInfoFactory;
            _cityLockInfoFactory = cityLockInfoFactory;
            _cityLockInfo = _cityLockInfoFactory.Create(cityModel, session);
            _starsProgressInfoFactory = starsProgressInfoFactory;
            
            _cityEventsProviderFactory = cityEventsProviderFactory;
            // Looked up by Id in the session once and kept in the property; the facade does not
            // look it up again.
            Collection = _session.Collections[City.Id];
            TiersInfo = tiersInfoFactory(City.Id, session);
            _maxLimitedCityDays = TimeSpan.FromDays(_dynamicConfig.Get<int>("city:time_limited_city_max_days"));
        }

        /// <summary>
        /// Either condition alone hides the city. A start timestamp of zero means no start
        /// restriction, and any later start than now hides it.
        /// </summary>
        public bool IsHidden()
        {
            // 1. City is hidden by server when is outside of the city carousel
            
            if (_cityDataRepository.TryGet(City.Id, out var data) && 
                data.CarouselStateAvailable && 
                data.CarouselState.Hidden)
            {
                return true;
            }
            
            // 2. City is not open yet
            
            return City.StartUnixTimestamp != 0 && City.StartUnixTimestamp > Time.UnixTimestamp;
        }

        public bool IsEarlyAccessPurchased()
        {
            return _cityDataRepository.TryGet(City.Id, out var data) && data.IsEarlyAccessPurchased;
        }

        /// <summary>
        /// True only when the city's carousel state carries the AppUpdateNeed event id and the
        /// features fetcher returns at least one feature for the ClientUpdate trigger. Missing city
        /// data or a missing carousel state returns false without fetching.
        /// </summary>
        public bool RequiresUpdate()
        {
            if (!_cityDataRepository.TryGet(City.Id, out var data) || 
                !data.CarouselStateAvailable || 
                data.CarouselState.FsEventId != (int) FsEvent.AppUpdateNeed)
            {
                return false;
            }

            var featureModels = _featuresFetcher.Fetch(PredefinedTriggeringParams.ClientUpdate);

            return featureModels.Any();
        }
        
        /// <summary>
        /// Each successful call builds a new facade for ChildCityId, and nothing is cached. When
        /// BonusAvailable is false, the out value is null.
        /// </summary>
        public bool TryGetBonusCityFacade(out ICityFacade city)
        {
            if (City.BonusAvailable)
            {
                city = GetCityFacade(City.ChildCityId);
                return true;
            }

            city = null;
            return false;
        }
        
        /// <summary>
        /// Passes along every dependency of this instance, so the child facade shares the session,
        /// repositories and factories.
        /// </summary>
        ICityFacade GetCityFacade(int cityId) =>
            new CityFacade(cityId, _citiesRepository, _cityDataRepository, _staticDataRepository,
                _session, _cityEventsProviderFactory, _dynamicConfig, _featuresFetcher, _tiersInfoFactory,
                _cityLockInfoFactory, _starsProgressInfoFactory);

        /// <summary>
        /// Walks BingoCitySequence from this city's own entry onward, the entry itself included. It
        /// keeps ids known to the repository and active in the session, and returns the first that
        /// passes predicate. Example: sequence 5, 7, 9, this city 7, a predicate rejecting 7, and 9
        /// active gives 9. If this city is absent from the sequence, nothing remains and the result
        /// is false.
        /// </summary>
        public bool TryGetNextCityId(Func<int, bool> predicate, out int id)
        {
            id = 0;
            
            if (City.HasMapOrder)
            {
                id = _staticDataRepository.BingoCitySequence.SkipWhile(i => i != City.Id)
                    .Where(i => _citiesRepository.Contains(i) && _session.ActiveCities.ContainsKey(i))
                    .FirstOrDefault(predicate);
            }

            // zero is reserved value anyway in the BB
            return id != 0;
        }

        public bool TryGetPreviousCityId(out int city)
        {
            city = 0;
            
            if (City.HasMapOrder)
            {
                // MapCityOrder is this city's zero-based index in the sequence, so the previous
                // city is at order minus one; order 3 reads index 2.
                int previousCityOrder = City.MapCityOrder;
                
                // Order 0 has no predecessor, so the id stays 0 and the method returns false; the
                // upper bound keeps order minus one inside the list.
                if (City.MapCityOrder > 0 && previousCityOrder <= _staticDataRepository.BingoCitySequence.Count)
                {
                    city = _staticDataRepository.BingoCitySequence[previousCityOrder - 1];                    
                }
            }

            return city > 0;
        }

        /// <summary>
        /// Bingo cities take the card cost of the current level in the current tier. Other cities
        /// fall back from per-player data to static machine data, and return 0 with a logged error
        /// if neither source has the city.
        /// </summary>
        public int GetCost()
        {
            if (City.Type == CityType.Bingo)
            {
                return TiersInfo.GetCurrentTier().GetCurrentCityLevel().CardCost;
            }
            
            // CityDataModel.Machine is mostly the highest info from the available
            // Also for sticky slots the static algorithm is used to determine the cost (see StaticDataRepository)
            if (_cityDataRepository.TryGet(City.Id, out var data))
            {
                return data.TotalMinBet;                
            }

            // Client should always have city data. If we reach this point its a client error, which means STSM
            // should always returns city data for active cities. 
            if (_staticDataRepository.Machine.TryGetValue(City.Id, out var dto))
            {
                return dto.minBetTotal;
            }
            
            Log.Error($"City[{City.Id}] data was not propogated by server!");

            return 0;
        }

        /// <summary>
        /// Throws for any city whose category is not Bingo, so callers check SupportsStars first.
        /// </summary>
        public StarsProgressInfo GetStarsProgressInfo()
        {
            if (!SupportsStars)
            {
                throw new InvalidOperationException();
            }

            return _starsProgressInfoFactory.Create(City, _session, UnlocksNextCity);
        }

        /// <summary>
        /// Tiers are searched in the order GetAllTiers returns them; if two tiers hold the same
        /// level, the first one's rewards win.
        /// </summary>
        public System.Collections.Generic.IEnumerable<BB.Features.Models.Rewards.RewardModel> GetCityLevelRewards(int level, RewardCategories categories)
        {
            // The level is looked up in every tier; a level the city lacks has no rewards.
            var cityLevel = TiersInfo.GetAllTiers().SelectMany(t => t.GetAllCityLevels()).FirstOrDefault(l => l.Level == level);
            return cityLevel?.Rewards ?? Enumerable.Empty<BB.Features.Models.Rewards.RewardModel>();
        }
    }
}

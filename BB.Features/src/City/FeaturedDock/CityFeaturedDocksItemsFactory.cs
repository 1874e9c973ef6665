/*
 * Builds the featured-dock item for one city: its badges, lock state, prefab resource path,
 * free-round flag, visibility, category, type and stars progress. City data comes from the cities
 * repository and from a per-city facade; badge details come from city data, sales and city events.
 * A city missing from the repository produces null with a warning, so callers must handle a null
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.CityFreeRounds;
using BB.Features.FeaturedDocks.Models;
using BB.MonosyneExt;
using XLog;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using ICityEventsProvider = BB.Features.CityEvents.ICityEventsProvider;

namespace BB.Features.City.FeaturedDock
{
    public class CityFeaturedDocksItemsFactory : ICityFeaturedDocksItemsFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CityFeaturedDocksItemsFactory));

        private readonly ICitiesRepository _citiesRepository;
        private readonly ICityDataRepository _cityDataRepository;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly Func<int, ICityEventsProvider> _cityEventsProviderFactory;

        public CityFeaturedDocksItemsFactory(
            ICitiesRepository citiesRepository,
            ICityDataRepository cityDataRepository,
            Func<int, ICityFacade> cityFacadeFactory,
            FreeRoundRewardFacade freeRoundRewardFacade,
            Func<int, ICityEventsProvider> cityEventsProviderFactory)
        {
            _citiesRepository = citiesRepository;
            _cityDataRepository = cityDataRepository;
            _cityFacadeFactory = cityFacadeFactory;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _cityEventsProviderFactory = cityEventsProviderFactory;
        }

        /// <summary>
        /// Returns null, and logs a warning, when the city id is not in the repository; every later
        /// lookup relies on this check.
        /// </summary>
        public Item Create(int cityId, BadgeType badgeType, Size size, bool isDock)
        {
            if (!_citiesRepository.Contains(cityId))
            {
                Log.Warn($"City [id={cityId}] can not be found in the Cities Repository");
                return null;
            }

            ICityFacade cityFacade = _cityFacadeFactory.Invoke(cityId);
            List<Badge> badges = CreateBadges(cityId, badgeType, cityFacade);

            ItemLock itemLock;
            // A locked city that supports stars and has a previous city shows that city's name as
            // the lock reason; any other locked city shows its unlock level.
            if (cityFacade.Locked)
            {
                if (cityFacade.SupportsStars && cityFacade.TryGetPreviousCityId(out int previousCityId))
                    itemLock = new ItemLock(_citiesRepository.Get(previousCityId).Name);
                else
                    itemLock = new ItemLock(cityFacade.UnlockLevel);
            }
            else
            {
                itemLock = ItemLock.NoLockItem;
            }

            // Dock items always use the dock icon path and ignore size; other items choose their
            // path from size.
            var item = new Item(badges, itemLock)
            {
                ResourcePath = isDock ? GetCityItemDockResourcePath(cityId) : GetCityItemResourcePath(cityId, size),
                IsFreeRound = _freeRoundRewardFacade.HasFreeRounds(cityId),
                IsVisible = cityFacade.City.IsAvailable,
                CityCategory = cityFacade.City.Category,
                CityType = cityFacade.Type,
            };

            // Stars progress is set only for cities that support stars, so it stays unset for all
            // others.
            if (cityFacade.SupportsStars)
                item.StarsProgress = cityFacade.GetStarsProgressInfo();

            return item;
        }

        /// <summary>
        /// Produces at most one badge. An explicit type is used as given, though Closing and Event
        /// add nothing when no end date or events exist. None derives a badge in priority order:
        /// Sale, then Elite, then Event.
        /// </summary>
        private List<Badge> CreateBadges(int cityId, BadgeType badgeType, ICityFacade cityFacade)
        {
            var badges = new List<Badge>();
            switch (badgeType)
            {
                case BadgeType.New:
                    badges.Add(new Badge(BadgeType.New));
                    break;
                case BadgeType.Elite:
                    badges.Add(new Badge(BadgeType.Elite));
                    break;
                case BadgeType.Closing:
                    if (TryGetCityEndDate(cityFacade, out DateTime endDate))
                        badges.Add(new TimeBadge(BadgeType.Closing, endDate));
                    break;
                case BadgeType.Classic:
                    badges.Add(new Badge(BadgeType.Classic));
                    break;
                case BadgeType.Event:
                    if (TryGetEvents(cityId, out RoomEventModel[] events))
                        badges.Add(new EventBadge(BadgeType.Event, events));
                    break;
                case BadgeType.None:
                    if (TryGetSaleEndDate(cityId, out DateTime endTime))
                    {
                        badges.Add(new TimeBadge(BadgeType.Sale, endTime));
                    }
                    else if (cityFacade.City.IsElite)
                    {
                        badges.Add(new Badge(BadgeType.Elite));
                    }
                    else if (TryGetEvents(cityId, out RoomEventModel[] eventModels))
                    {
                        badges.Add(new EventBadge(BadgeType.Event, eventModels));
                    }
                    break;
            }

            return badges;
        }

        /// <summary>
        /// A sale end time is given only when the city data exists and a cards sale is available;
        /// otherwise Time.UndefinedTime and false are returned.
        /// </summary>
        private bool TryGetSaleEndDate(int cityId, out DateTime endTime)
        {
            if (_cityDataRepository.TryGet(cityId, out var cityData)
                && cityData.CardsSaleAvailable)
            {
                endTime = cityData.CardsSale.DateEnd.ToDateTime();
                return true;
            }

            endTime = Time.UndefinedTime;
            return false;
        }

        /// <summary>
        /// Only time-limited cities have a closing date, taken from the city's end Unix timestamp.
        /// </summary>
        private static bool TryGetCityEndDate(ICityFacade cityFacade, out DateTime endTime)
        {
            if (cityFacade.IsTimeLimited)
            {
                endTime = cityFacade.City.EndUnixTimestamp.ToDateTime();
                return true;
            }

            endTime = Time.UndefinedTime;
            return false;
        }

        /// <summary>
        /// A provider is created per city; the active non-silent events are read only when
        /// HasEvents is true, otherwise models is null.
        /// </summary>
        private bool TryGetEvents(int cityId, out RoomEventModel[] models)
        {
            ICityEventsProvider cityEventsProvider = _cityEventsProviderFactory.Invoke(cityId);
            if (cityEventsProvider.HasEvents)
            {
                models = cityEventsProvider.GetActiveNonSilentEvents().ToArray();
                return true;
            }

            models = null;
            return false;
        }

        /// <summary>
        /// {0} takes the city's type string and {1} its id; for example, city 12 with size Small
        /// gives dynamic/&lt;type&gt;/city_12/postcard_small/postcard_small.object. Large and
        /// FullPage share the event postcard, and any other size falls back to the small one.
        /// </summary>
        private string GetCityItemResourcePath(int cityId, Size size)
        {
            string prefabPath;
            switch (size)
            {
                case Size.Small:
                    prefabPath = "dynamic/{0}/city_{1}/postcard_small/postcard_small.object";
                    break;
                case Size.Medium:
                    prefabPath = "dynamic/{0}/city_{1}/postcard_tall/postcard_tall.object";
                    break;
                case Size.Large:
                case Size.FullPage:
                    prefabPath = "dynamic/{0}/city_{1}/postcard_event/postcard.object";
                    break;
                default:
                    prefabPath = "dynamic/{0}/city_{1}/postcard_small/postcard_small.object";
                    break;
            }

            return string.Format(prefabPath, _citiesRepository.Get(cityId).TypeAsString(), cityId);
        }

        /// <summary>
        /// Uses the same {0} type and {1} id placeholders as the postcard paths, but points to the
        /// dock icon prefab.
        /// </summary>
        private string GetCityItemDockResourcePath(int cityId)
        {
            return string.Format("dynamic/{0}/city_{1}/dock_icon/collection.object", _citiesRepository.Get(cityId).TypeAsString(), cityId);
        }
    }
}

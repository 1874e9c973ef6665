/*
 * Builds the city-stars strip for a milestone. Each available city becomes an active entry with
 * its star count. Cities reported but unavailable are added to the coming-soon count, and one
 * separator sits between each pair of neighbours. Create and CreateWithStars differ only in the
 * showStars flag that every entry receives. Availability is asked of a facade, which the injected
 * factory builds for each city id.
 */
using System.Collections.Generic;
using BB.Features.City;

namespace BB.Features.MapMilestones.Models
{
    internal class CityStarsProgressDataModelFactory : ICityStarsProgressDataModelFactory
    {
        private readonly IMapMilestoneResourcesPathResolver _resourcesPathResolver;
        private readonly System.Func<int, ICityFacade> _cityFacadeFactory;

        public CityStarsProgressDataModelFactory(
            IMapMilestoneResourcesPathResolver resourcesPathResolver,
            System.Func<int, ICityFacade> cityFacadeFactory
        )
        {
            _resourcesPathResolver = resourcesPathResolver;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public CityStarsProgressDataModel Create(MapMilestoneProgressInfo info)
        {
            return CreateInternal(info, false);
        }

        public CityStarsProgressDataModel CreateWithStars(MapMilestoneProgressInfo info)
        {
            return CreateInternal(info, true);
        }

        private CityStarsProgressDataModel CreateInternal(MapMilestoneProgressInfo info, bool showStars)
        {
            // Unavailable cities become coming-soon entries rather than being dropped. For
            // example, 4 ids with 1 unavailable and 2 coming soon gives 3 active entries and 3
            // coming-soon entries.
            var actualCityIds = GetAvailableCities(info.CityIds);
            var comingSoonCityCount = info.ComingSoonCitiesCount + (info.CityIds.Count - actualCityIds.Count);
            var citiesCount = actualCityIds.Count + comingSoonCityCount;

            // When there are no cities, the result is an empty strip, which avoids allocating a
            // negative-length array below.
            if (citiesCount <= 0)
            {
                return new CityStarsProgressDataModel(System.Array.Empty<CityStarsViewModelBase>());
            }

            // Entries and separators alternate, so n cities need 2n-1 slots. With 3 cities, cities
            // fill slots 0, 2 and 4, and separators fill slots 1 and 3.
            var maxIndex = citiesCount * 2 - 1;
            var items = new CityStarsViewModelBase[maxIndex];
            var index = 0;
            foreach (var cityId in actualCityIds)
            {
                var stars = info.CityStars[cityId];
                var cityNamePath = _resourcesPathResolver.GetBingoCityTitlePath(cityId);
                var activeCityViewModel = new MilestoneActiveCityViewModel(stars, cityNamePath, showStars, cityId);
                items[index] = activeCityViewModel;
                index += 2;
            }

            // Coming-soon placeholders continue on the even slots after the active cities, so they
            // always come last.
            for (var i = 0; i < comingSoonCityCount; i++)
            {
                var comingSoonCityViewModel = new ComingSoonCityViewModel(showStars);
                items[index] = comingSoonCityViewModel;
                index += 2;
            }

            // Separators take every odd slot. The last slot, maxIndex-1, is even, so the strip
            // never starts or ends with a separator.
            index = 1;
            while (index < maxIndex)
            {
                items[index] = CityStarsSeparatorViewModel.Instance;

                index += 2;
            }

            return new CityStarsProgressDataModel(items);
        }

        /// <summary>
        /// Keeps the input order and creates one facade for each id.
        /// </summary>
        private IReadOnlyList<int> GetAvailableCities(IReadOnlyList<int> cityIds)
        {
            var availableCities = new List<int>();
            foreach (var cityId in cityIds)
            {
                var cityFacade = _cityFacadeFactory(cityId);
                if (cityFacade.IsAvailable)
                {
                    availableCities.Add(cityId);
                }
            }

            return availableCities;
        }
    }
}

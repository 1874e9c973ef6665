/*
 * Answers which bingo map cities are locked, unlocked, completed or ready to open by combining the
 * city list with per-city facades, asset loaders and the completion checker. The facade and loader
 * factories are called per city on each query, so nothing is cached here.
 */
using System.Linq;
using BB.Features.City.LoadAssets;
using BB.Features.City.Models;
using BB.Utils;

namespace BB.Features.City
{
    /// <summary>
    /// Snapshot of a city's lock and asset state; CanBeOpened needs the city unlocked and its
    /// assets loaded.
    /// </summary>
    public class CityAvailability
    {
        public bool IsLocked;
        public bool AreAssetsLoaded;

        public bool CanBeOpened => !IsLocked && AreAssetsLoaded;
    }
    
    public class CityAvailabilityProvider : ICityAvailabilityProvider
    {
        private readonly ICitiesRepository _citiesRepository;
        private readonly System.Func<int, ICityFacade> _cityFacadeFactory;
        private readonly System.Func<int, ICityAssetsLoader> _cityAssetsLoaderFactory;
        private readonly ICityCompleteChecker _cityCompleteChecker;

        public CityAvailabilityProvider(
            System.Func<int, ICityFacade> cityFacadeFactory,
            ICitiesRepository citiesRepository,
            System.Func<int, ICityAssetsLoader> cityAssetsLoaderFactory,
            ICityCompleteChecker cityCompleteChecker)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _citiesRepository = citiesRepository;
            _cityAssetsLoaderFactory = cityAssetsLoaderFactory;
            _cityCompleteChecker = cityCompleteChecker;
        }
        
        /// <summary>
        /// Among bingo map cities whose unlock level is strictly below the target, picks the one
        /// with the highest unlock level: for a target of 10 with cities at 5, 8 and 10, the city
        /// at 8.
        /// </summary>
        public CityModel GetPreviousLevelCity(int targetCityLevel)
        {
            var previousLevelMapCity = _citiesRepository.List()
                .Where(x => _cityFacadeFactory(x.Id).IsBingoMapCity && x.UnlockLevel < targetCityLevel)
                .MaxBy(x => x.UnlockLevel);

            return previousLevelMapCity;
        }

        public CityModel GetHighestBingoUnlockedCity()
        {
            var cities = _citiesRepository.List().Where(IsBingoMapCityUnlocked).ToArray();
            // Returns null when no bingo map city is unlocked, before MaxBy sees an empty array.
            if (cities.Length == 0)
                return null;

            return cities.MaxBy(x => x.UnlockLevel);
        }

        public CityModel GetHighestBingoUncompletedCity()
        {
            // Takes the last matching city in repository list order, not the one with the highest
            // unlock level.
            return _citiesRepository.List().LastOrDefault(IsBingoMapCityUncompleted);
        }

        public CityAvailability GetCityAvailability(int cityId)
        {
            var assetLoader = _cityAssetsLoaderFactory(cityId);
            var cityFacade = _cityFacadeFactory(cityId);

            var available = new CityAvailability
            {
                IsLocked = cityFacade.Locked,
                AreAssetsLoaded = assetLoader.AreAssetsLoaded()
            };
            
            return available;
        }

        private bool IsBingoMapCityUnlocked(CityModel city)
        {
            var cityFacade = _cityFacadeFactory(city.Id);
            return cityFacade.IsBingoMapCity && cityFacade.IsUnlockedByLevel;
        }

        private bool IsBingoMapCityUncompleted(CityModel city)
        {
            return _cityFacadeFactory(city.Id).IsBingoMapCity && !_cityCompleteChecker.IsCompleted(city.Id);
        }
    }
}

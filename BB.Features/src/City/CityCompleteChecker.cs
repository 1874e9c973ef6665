/*
 * Decides whether a city counts as completed from the session's per-city completion counters,
 * falling back to city achievements the player holds when the counter is zero.
 */
using BB.Features.Communication;
using BB.Features.Communication.StaticData;

namespace BB.Features.City
{
    internal class CityCompleteChecker : ICityCompleteChecker
    {
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;
        private readonly GameSession _gameSession;
        
        public CityCompleteChecker(
            IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository, 
            GameSession gameSession)
        {
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _gameSession = gameSession;
        }
        
        /// <summary>
        /// A city with no counter entry is never completed here. An entry above zero means
        /// completed. An entry of zero or below needs an achievement tied to that city, the city
        /// present in the repository, and that achievement among the player's achievements.
        /// </summary>
        public bool IsCompleted(int cityId)
        {
            var completed = false;

            if (_gameSession.GameInfo.CitiesCompleted.TryGetValue(cityId, out var cityCompletedCounter))
            {
                if (cityCompletedCounter > 0)
                {
                    completed = true;
                }
                else
                {
                    foreach (var dto in _staticDataRepository.CityAchievement.Values)
                    {
                        if (dto.city_id == cityId
                            && _citiesRepository.Get(dto.city_id) != null
                            && _gameSession.GameInfo.Achievements.ContainsKey(dto.achievement_id))
                        {
                            completed = true;
                            break;
                        }
                    }
                }
            }

            return completed;
        }

        /// <summary>
        /// Compares the counter with the tier: a counter of 2 passes tiers 1 and 2 but not 3, and a
        /// missing counter gives false.
        /// </summary>
        public bool IsCompleted(int cityId, int tierNumber)
        {
            return _gameSession.GameInfo.CitiesCompleted.TryGetValue(cityId, out var cityCompletedCounter)
                && cityCompletedCounter >= tierNumber;
        }
    }
}

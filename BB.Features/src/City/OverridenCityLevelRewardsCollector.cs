using System.Linq;
using BB.Features.City.Models;
using BB.Features.Communication;

namespace BB.Features.City
{
    /// <summary>
    /// <see cref="IRequestCollector{T}"/> implementation used to collect changed rewards data. Replaces
    /// the rewards of the city levels of all cities that have the particular AchievementId
    /// </summary>
    class OverridenCityLevelRewardsCollector : IRequestCollector<OverridenCityLevelRewards>
    {
        private readonly ICitiesRepository _citiesRepository;

        public OverridenCityLevelRewardsCollector(ICitiesRepository citiesRepository)
        {
            _citiesRepository = citiesRepository;
        }

        /// <inheritdoc />
        public void Collect(IDataEnumerator<OverridenCityLevelRewards> enumerator)
        {
            foreach (var info in enumerator.Enumerate())
            {
                // The query is lazy and runs again for each entry, so a level matching several
                // entries takes each set of rewards in turn and ends with the last one.
                var citiesLevels = _citiesRepository
                    .List()
                    .SelectMany(c => c.CityLevels)
                    .Where(cl => cl.AchievementId == info.AchievementId);
                foreach (var cityLevelInfo in citiesLevels)
                {
                    // Star rewards are kept; all other rewards are replaced with the ones
                    // received.
                    cityLevelInfo.ClearRewardsExceptStars();
                    cityLevelInfo.HandleRewards(info.Rewards);
                }
            }
        }
    }
}

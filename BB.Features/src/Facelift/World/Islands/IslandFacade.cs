/*
 * Answers island queries against the repository's island list, the session's last unlocked city
 * and the city repository. Lookups by city or milestone scan the islands in order and take the
 * first match.
 */
using System.Linq;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.World.Islands
{
    class IslandFacade : IIslandFacade
    {
        private readonly GameSession _session;
        private readonly IIslandRepository _repository;
        private readonly ICitiesRepository _citiesRepository;

        public IslandFacade(GameSession session,
                            IIslandRepository repository,
                            ICitiesRepository citiesRepository)
        {
            _session = session;
            _repository = repository;
            _citiesRepository = citiesRepository;
        }

        public IslandModel GetIsland(int islandIndex)
        {
            // Indexes the list directly, so an out-of-range index throws.
            return _repository.GetIslands()[islandIndex];
        }
        
        public bool IsBridgeLowered(int islandIndex)
        {
            // Finds the island holding the last unlocked city. Every island before it counts as
            // having its bridge lowered; for example, with that city on island 2, islands 0 and 1
            // return true. First throws if no island holds that city.
            var unlockedIsland = _repository.GetIslands().First(i => i.CityIds.Contains(_session.GameInfo.LastUnlockedBingoCityId));
            return islandIndex < unlockedIsland.Index;
        }

        public string GetLastCityName(int islandIndex)
        {
            // Uses the final entry in the island's city list.
            var cityId = GetIsland(islandIndex).CityIds.Last();
            return GetCityName(cityId);
        }

        public bool TryGetIslandByCityId(int cityId, out IslandModel model)
        {
            model = GetIslandByCityId(cityId);
            return model != null;
        }

        public IslandModel GetIslandByCityId(int cityId)
        {
            // Returns null when no island contains the city, which TryGetIslandByCityId relies on.
            return _repository.GetIslands().FirstOrDefault(i => i.CityIds.Contains(cityId));
        }

        public IslandModel GetIslandByMilestoneId(int milestoneId)
        {
            return _repository.GetIslands().FirstOrDefault(i => i.MilestoneId == milestoneId);
        }
        
        private string GetCityName(int cityId)
        {
            return _citiesRepository.Get(cityId).Name;
        }
    }
}

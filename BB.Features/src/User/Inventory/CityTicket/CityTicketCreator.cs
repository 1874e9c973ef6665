/*
 * Builds the level-up city-ticket rewards for a range of levels. Create takes every city whose
 * unlock level lies inside the range, with both ends included, and drops the Bingo category. It
 * then keeps only cities the player holds no ticket for, that are available, have a type other
 * than None, and are either not tournaments or allowed because tournaments are enabled. Each kept
 * city becomes a RoomTicket reward whose item ID goes through the city mapper.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Settings;

namespace BB.Features.User.Inventory.CityTicket
{
    public class CityTicketCreator : ICityTicketCreator
    {
        private readonly GameSession _session;
        private readonly IGameSettings _gameSettings;
        private readonly ICityMapper _cityMapper;
        private readonly ICitiesRepository _citiesRepository;

        public CityTicketCreator(GameSession session, IGameSettings gameSettings, ICityMapper cityMapper, ICitiesRepository citiesRepository)
        {
            _session = session;
            _gameSettings = gameSettings;
            _cityMapper = cityMapper;
            _citiesRepository = citiesRepository;
        }

        public CityTicketCreatorResult Create(LongRange levelRange)
        {
            var citiesToUnlock = GetCitiesToUnlock(levelRange);

            var ticketsToGive = new List<RewardDto>();
            foreach (var city in citiesToUnlock)
            {
                // The ownership check uses the repository's city ID, while the reward carries the
                // ID returned by MapIncomingId.
                if (!_session.GameInfo.CityTickets.Contains(city.Id) && city.IsAvailable && city.Type != CityType.None && (_gameSettings.IsTournamentEnabled || !city.Tournament))
                    ticketsToGive.Add(CreateCityTicketReward(_cityMapper.MapIncomingId(city.Id)));
            }

            return new CityTicketCreatorResult(ticketsToGive);
        }

        private static RewardDto CreateCityTicketReward(int cityId)
        {
            return new RewardDto 
            {
                event_id = RewardEvent.LevelUp,
                type_id = RewardType.RoomTicket,
                item_id = cityId
            };
        }

        private IEnumerable<CityModel> GetCitiesToUnlock(LongRange levelRange)
        {
            // Example: for a range of 5 to 7, cities unlocking at 5, 6 or 7 qualify, and a city
            // unlocking at 8 does not.
            return _citiesRepository.List().Where(c => c.UnlockLevel >= levelRange.From 
                && c.UnlockLevel <= levelRange.To
                && c.Category != CityCategory.Bingo);
        }


    }
}

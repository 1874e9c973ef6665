/*
 * Grants city tickets. Give raises Adding, adds the city ID to the session's tickets, updates the
 * last unlocked Bingo city and then raises Added. Adding handlers therefore run before the ticket
 * is stored, and Added handlers run after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;

namespace BB.Features.User.Inventory.CityTicket
{
    public class CityTicketEventDispatcher : ICityTicketEventDispatcher, ICityTicketEventProducer
    {
        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;

        public event Action<int> Added = (a) => { };

        public event Action<int> Adding = (a) => { };

        public CityTicketEventDispatcher(GameSession gameSession, IStaticDataRepository staticDataRepository)
        {
            _gameSession = gameSession;
            _staticDataRepository = staticDataRepository;
        }

        public void Give(int cityId)
        {
            Adding(cityId);
            _gameSession.GameInfo.CityTickets.Add(cityId);
            UpdateLastUnlockedBingoCity(cityId);
            Added(cityId);
        }

        private void UpdateLastUnlockedBingoCity(int cityId)
        {
            int previousUnlockedCityId = _gameSession.GameInfo.LastUnlockedBingoCityId;
            IReadOnlyList<int> bingoCitySequence = _staticDataRepository.BingoCitySequence;

            // SkipWhile drops the part of the Bingo sequence that comes before the previously
            // unlocked city; a stored 0 skips nothing. Example: for the sequence [5,8,9] with 8
            // stored, [8,9] remains, so giving 9 updates the ID but giving 5 does not.
            var filtered = bingoCitySequence.SkipWhile(m => previousUnlockedCityId != 0 && m != previousUnlockedCityId);

            if (filtered.Contains(cityId)) 
                _gameSession.GameInfo.LastUnlockedBingoCityId = cityId;
        }
    }
}

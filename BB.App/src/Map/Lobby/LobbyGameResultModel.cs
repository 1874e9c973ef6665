/*
 * Holds one game's lobby result: the unlocked city ids and the stars received. The city sequence
 * is stored and returned as given, so a deferred query passed in is re-evaluated on each
 * enumeration.
 */
using System.Collections.Generic;

namespace BB.App.Map.Lobby
{
    public class LobbyGameResultModel : ILobbyGameResultModel
    {
        private readonly IEnumerable<int> _unlockedCities;
        private readonly long _receivedStars;

        public LobbyGameResultModel(IEnumerable<int> unlockedCities,
            long receivedStars)
        {
            _unlockedCities = unlockedCities;
            _receivedStars = receivedStars;
        }

        public IEnumerable<int> GetUnlockedCities()
        {
            return _unlockedCities;
        }

        public long GetRecievedStars()
        {
            return _receivedStars;
        }
    }
}

/*
 * Game result data for the lobby: unlocked city ids and the received stars as a long.
 */
using System.Collections.Generic;

namespace BB.App.Map.Lobby
{
    internal interface ILobbyGameResultModel
    {
        IEnumerable<int> GetUnlockedCities();

        long GetRecievedStars();
    }
}

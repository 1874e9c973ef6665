/*
 * Accumulates rewards from one bingo session: a running star total and one city id per ticket
 * received.
 */
using System.Collections.Generic;

namespace BB.App.Games
{
    public class BingoRewardsInfo
    {
        public long EarnedStarsAmount;
        private readonly List<int> _cityTickets = new List<int>();
        public IReadOnlyList<int> CityTickets => _cityTickets;

        public void AddCityTicket(int cityId)
        {
            _cityTickets.Add(cityId);
        }
    }
}

/*
 * Holds the rounds left in the daily tournament, which Give sets only for the city configured as
 * the daily tournament city.
 */
using BB.Features.Settings;

namespace BB.Features.User.Inventory.Tournaments
{
    public class TournamentEventDispatcher : ITournamentEventDispatcher, ITournamentRepository
    {
        private readonly IGameSettings _gameSettings;

        public TournamentEventDispatcher(IGameSettings gameSettings)
        {
            _gameSettings = gameSettings;
        }

        public int RoundsLeft { get; set; }

        public void Give(int cityId, int amount)
        {
            // Other cities and negative amounts leave RoundsLeft unchanged; zero is accepted.
            if (_gameSettings.DailyTournamentCityId == cityId && amount >= 0)
            {
                RoundsLeft = amount;
            }
        }
    }
}

/*
 * Decides whether the daily tournament can be played and which entry state the play button shows.
 * It uses the tournament city's lock and tiers, the rounds left in the session, the elite
 * subscription and the configured time limits.
 */
using System;
using BB.Features.City;
using BB.Features.DailyTournaments.Models;
using BB.Features.Settings;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;

namespace BB.Features.DailyTournaments
{
    internal class TournamentStateProvider : ITournamentStateProvider
    {
        private readonly ITournamentSettings _tournamentSettings;
        private readonly ITournamentCounter _tournamentCounter;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ISubscriptionFacade _eliteSubscription;
        private readonly IGameSettings _gameSettings;
        private readonly ICityFacade _cityFacade;
        
        public TournamentStateProvider(ITournamentSettings tournamentSettings,
            ITournamentCounter tournamentCounter,
            Func<int, ICityFacade> cityFacadeFactory,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory, IGameSettings gameSettings)
        {
            _tournamentSettings = tournamentSettings;
            _tournamentCounter = tournamentCounter;
            _cityFacadeFactory = cityFacadeFactory;
            _gameSettings = gameSettings;
            _eliteSubscription = subscriptionFacadeFactory(SubscriptionType.Elite);
            _cityFacade = _cityFacadeFactory(gameSettings.DailyTournamentCityId);
        }

        public bool CanPlayTournament => _gameSettings.IsTournamentEnabled && !_cityFacade.Locked;
        
        /// <summary>
        /// With TournamentSettings, CityLevelsCount is 5, so the tournament counts as completed
        /// once five or more of the city's tiers are done.
        /// </summary>
        public bool IsCompleted => _cityFacade.TiersInfo.GetCompletedTiersCount() >= _tournamentSettings.CityLevelsCount;

        public EntryState GetEntryState(TournamentModel tournamentModel)
        {
            // The tournament id is its city id; the model factory keeps only the configured
            // city's tournament, so this is the same city as _cityFacade.
            var city = _cityFacadeFactory(tournamentModel.Id);
            if (city.Locked)
            {
                return EntryState.LevelRestricted;
            }
            var roundsAvailable = _tournamentCounter.GetRoundsAvailableInCurrentSession();
            var roundsPlayed = tournamentModel.RoundsPlayed;

            // Checked before rounds: if EndDate is 90 s away and the buffer is 120 s, the state is
            // ClosedWhileProcessing even with rounds left.
            if (tournamentModel.EndDate - Time.Now <= _tournamentSettings.ClosingTimeBuffer)
            {
                return EntryState.ClosedWhileProcessing;
            }

            if (roundsAvailable > 0)
            {
                return EntryState.Permitted;
            }
            
            if (roundsAvailable == 0)
            {
                // Elite subscribers get extra rounds while roundsPlayed is at most
                // FreeEliteRounds; with a limit of 3, 3 played still gives
                // PermittedOnEliteStanding and 4 gives Expired.
                if (_eliteSubscription.IsSubscriptionActive && roundsPlayed <= _tournamentSettings.FreeEliteRounds)
                {
                    return EntryState.PermittedOnEliteStanding;
                }
                
                return EntryState.Expired;
            }
            
            // Reached only when the rounds-available count is negative.
            return EntryState.ClosedWhileProcessing;
        }
    }
}

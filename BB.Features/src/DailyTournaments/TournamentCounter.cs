/*
 * Counts how many tournament rounds the player can still play, both overall and within the current
 * block of InitialRounds. The private GetTotalRoundsAvailable combines the settings, the Elite
 * subscription state, the rounds played in the last successful tournament and the repository's
 * RoundsLeft. The session count is that total taken modulo InitialRounds.
 */
using BB.Features.DailyTournaments.Models;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.User.Inventory.Tournaments;

namespace BB.Features.DailyTournaments
{
    public class TournamentCounter : ITournamentCounter
    {
        private readonly ITournamentSettings _tournamentSettings;
        private readonly ITournamentService _tournamentService;
        private readonly ITournamentRepository _tournamentRepository;
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;

        public TournamentCounter(ITournamentSettings tournamentSettings, System.Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            ITournamentService tournamentService, ITournamentRepository tournamentRepository)
        {
            _tournamentSettings = tournamentSettings;
            _tournamentService = tournamentService;
            _tournamentRepository = tournamentRepository;
            // The Elite facade is resolved once here, but its IsSubscriptionActive is still read
            // on each count.
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
        }

        public int GetTotalRoundsAvailable()
        {
            return GetTotalRoundsAvailable(_tournamentRepository.RoundsLeft);
        }

        public int GetRoundsAvailableInCurrentSession()
        {
            var rewardsRoundsLeft = _tournamentRepository.RoundsLeft;
            // Example with InitialRounds 5: a total of 7 gives 7 % 5 = 2 rounds in the current
            // session.
            int roundsAvailableInCurrentSession = GetTotalRoundsAvailable(rewardsRoundsLeft) % _tournamentSettings.InitialRounds;
            // A zero remainder becomes a full block only when the repository still holds exactly
            // InitialRounds; with InitialRounds 5, a total of 5 and RoundsLeft 5, this yields 5
            // instead of 0.
            if (roundsAvailableInCurrentSession == 0 && rewardsRoundsLeft == _tournamentSettings.InitialRounds)
            {
                roundsAvailableInCurrentSession = rewardsRoundsLeft;
            }
            return roundsAvailableInCurrentSession;
        }

        private int GetTotalRoundsAvailable(int rewardsRoundsLeft)
        {
            // With no successful tournament, played rounds count as zero.
            int roundsPlayed = 0;
            var lastSuccessfulTournament = _tournamentService.GetLastSuccessfulTournament();
            if (lastSuccessfulTournament.IsSuccessful)
            {
                roundsPlayed = lastSuccessfulTournament.Tournament.RoundsPlayed;
            }

            int roundsLeft = _tournamentSettings.InitialRounds;
            if (_eliteSubscriptionFacade.IsSubscriptionActive)
            {
                roundsLeft += _tournamentSettings.FreeEliteRounds;
            }

            roundsLeft -= roundsPlayed;

            // Example with InitialRounds 5, FreeEliteRounds 5 and no Elite: 7 played gives 5 - 7 =
            // -2, then 7 % 5 = 2 and 3 rounds left. With Elite and 3 played, the total is simply
            // 10 - 3 = 7.
            if (roundsLeft <= 0)
            {
                var roundsModulo = roundsPlayed % _tournamentSettings.InitialRounds;
                if (roundsModulo > 0)
                {
                    roundsLeft = _tournamentSettings.InitialRounds - roundsModulo;
                }
                else if (rewardsRoundsLeft == _tournamentSettings.InitialRounds)
                {
                    roundsLeft = rewardsRoundsLeft;
                }
                else
                {
                    roundsLeft = 0;
                }
            }

            return roundsLeft;
        }
    }
}

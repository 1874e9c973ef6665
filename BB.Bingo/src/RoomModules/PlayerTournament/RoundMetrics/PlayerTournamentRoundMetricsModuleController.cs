/*
 * Records round timing for tournament metrics into a shared repository. While started, it listens
 * to the room's user-round-starting event and the service's user-round-ended event. A start stores
 * the session's round id and clears the end time; an end stamps the current server time.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Features.PlayerTournament.RoundMetrics;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundMetrics
{
    internal class PlayerTournamentRoundMetricsModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IPlayerTournamentRoundMetricsRepository _roundMetricsRepository;
        private readonly IBingoSession _bingoSession;

        public PlayerTournamentRoundMetricsModuleController(
            BingoEventAggregator bingoEventAggregator,
            IPlayerTournamentRoundMetricsRepository roundMetricsRepository,
            IBingoSession bingoSession)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _roundMetricsRepository = roundMetricsRepository;
            _bingoSession = bingoSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {

        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnRoundStarting);
            _bingoEventAggregator.Service.UserRoundEnded.Subscribe(OnRoundEnded);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnRoundStarting);
            _bingoEventAggregator.Service.UserRoundEnded.Unsubscribe(OnRoundEnded);
        }

        protected override void OnDispose()
        {

        }

        private void OnRoundStarting()
        {
            _roundMetricsRepository.RoundId = _bingoSession.Round.Id;
            // Cleared so the end time of the previous round is not left in place while the new
            // round runs.
            _roundMetricsRepository.EndRoundTime = null;
        }

        private void OnRoundEnded(Room.Common.Communication.Models.BingoRewardsDataModel rewardsData)
        {
            // The rewards data is not used; only the moment of the end is recorded.
            _roundMetricsRepository.EndRoundTime = ServerTime.Now;
        }
    }
}

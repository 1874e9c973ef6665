/*
 * Checks each reward notification against the round stored in the round-metrics repository and
 * sends a matching event to the event stream. The controller listens to the communication
 * service's RewardReceived event only between OnStart and OnStop. A reward for a different round
 * id reports a mismatch. A reward for the stored round with no end time yet reports an early
 * arrival. Otherwise it reports the seconds since that end time. Whatever fills RoundId and
 * EndRoundTime must do so before the reward arrives for the last case to be reached.
 */
using BB.Controllers;
using BB.Features.PlayerTournament.Communication.Services;
using BB.Utils;
using EventStream;
using Monosyne.Utils.Task;

namespace BB.Features.PlayerTournament.RoundMetrics
{
    public class PlayerTournamentRoundMetricsController : ControllerBase
    {
        private readonly IEventStream _eventStream;
        private readonly IPlayerTournamentRoundMetricsRepository _roundMetricsRepository;
        private readonly IPlayerTournamentIxtalorCommunicationService _communicationService;

        public PlayerTournamentRoundMetricsController(
            IEventStream eventStream,
            IPlayerTournamentRoundMetricsRepository roundMetricsRepository,
            IPlayerTournamentIxtalorCommunicationService communicationService
            )
        {
            _eventStream = eventStream;
            _roundMetricsRepository = roundMetricsRepository;
            _communicationService = communicationService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _communicationService.RewardReceived.Subscribe(OnRewardReceived);
        }

        protected override void OnStop()
        {
            // The handler is removed with the same method group it was added with, so no callbacks
            // reach a stopped controller.
            _communicationService.RewardReceived.Unsubscribe(OnRewardReceived);
        }

        protected override void OnDispose()
        {
        }

        private void OnRewardReceived(string roundId)
        {
            if (_roundMetricsRepository.RoundId != roundId)
            {
                // SendAsync is not awaited, so the handler returns at once.
                _eventStream.SendAsync(GeneratedEvents.PLAYER_TOURNAMENT_INCORRECT_REWARD_RECEIVED(roundId));
                
                return;
            }

            if (!_roundMetricsRepository.EndRoundTime.HasValue)
            {
                _eventStream.SendAsync(GeneratedEvents.PLAYER_TOURNAMENT_REWARD_RECEIVED_BEFORE_END_ROUND_EVENT());

                return;
            }

            // Example: an EndRoundTime of 12:00:00 and a ServerTime.Now of 12:00:02.5 give a
            // timeDiff of 2.5. A clock behind the end time gives a negative value.
            var timeDiff = (float) (ServerTime.Now - _roundMetricsRepository.EndRoundTime.Value).TotalSeconds;
            _eventStream.SendAsync(GeneratedEvents.PLAYER_TOURNAMENT_REWARD_RECEIVED_AFTER_END_ROUND_EVENT(timeDiff));
        }
    }
}

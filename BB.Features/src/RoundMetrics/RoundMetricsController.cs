/*
 * Logs an analytics event for each round result pushed through the communication service. OnStart
 * attaches OnRoundCompleted and only then starts the message subscription. Each result waits for
 * the repository's summary dates, which may be null. It is then marked in time or not, sent both
 * to the event stream and as a custom game-instrumentation event, and the repository times are
 * reset for the next round.
 */
using System;
using BB.Controllers;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.RoundMetrics.Common;
using BB.Features.RoundMetrics.Communication;
using BB.Features.RoundMetrics.Models;
using BB.MonosyneExt;
using EventStream;

namespace BB.Features.RoundMetrics
{
    public class RoundMetricsController: ControllerBase
    {
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IEventStream _eventStream;
        private readonly IRoundMetricsRepository _roundMetricsRepository;
        private readonly IRoundMetricsCommunicationService _roundMetricsCommunicationService;

        public RoundMetricsController(
            IGameInstrumentationFacade gameInstrumentationFacade, 
            IEventStream eventStream,
            IRoundMetricsRepository roundMetricsRepository,
            IRoundMetricsCommunicationService roundMetricsCommunicationService)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _eventStream = eventStream;
            _roundMetricsRepository = roundMetricsRepository;
            _roundMetricsCommunicationService = roundMetricsCommunicationService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }
        
        protected override void OnStart()
        {
            _roundMetricsCommunicationService.RoundCompleted.Subscribe(OnRoundCompleted);
            // Runs after the handler is attached, so the first converted message already has a
            // listener.
            _roundMetricsCommunicationService.SubscribeOnMessages();
        }

        /// <summary>
        /// Only the handler is detached here; the messenger subscription lasts until the
        /// communication service is disposed.
        /// </summary>
        protected override void OnStop()
        {
            _roundMetricsCommunicationService.RoundCompleted.Unsubscribe(OnRoundCompleted);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Runs once per RoundCompleted event; it can wait indefinitely while a summary start is
        /// recorded but no completion is set.
        /// </summary>
        private async void OnRoundCompleted(RoundUserResult roundUserResult)
        {
            // Null when no summary start was recorded; GetRoundEventParameters then uses zero
            // timestamps and isInTime false.
            var roundMetricsDates = await _roundMetricsRepository.GetRoundMetricsDatesAsync();
            var roundEventParameters = GetRoundEventParameters(roundUserResult, roundMetricsDates);
            LogEvent(roundEventParameters);
            
            // Clearing after logging means the next round needs a new SetStartTime before its
            // dates are reported.
            _roundMetricsRepository.ResetTimes();
        }

        private void LogEvent(RoundEventParameters roundEventParameters)
        {
            var roundAnimationEvent = GetRoundAnimationEvent(roundEventParameters);
            // Not awaited, so the custom event below is sent without waiting for the stream.
            _eventStream.SendAsync(roundAnimationEvent);

            var parameters = GetCustomRoundEventParameters(roundEventParameters);
            // The event's Name is reused, so both channels log the round under the same name.
            _gameInstrumentationFacade.SendCustomEvent(roundAnimationEvent.Name, parameters);
        }

        private static Event GetRoundAnimationEvent(RoundEventParameters roundEventParameters)
        {
            return GeneratedEvents.ROUND_ANIMATION_COMPLETED(
                roundEventParameters.PlayerRoundId, 
                roundEventParameters.DateTime,
                roundEventParameters.Event, 
                roundEventParameters.IsInTime,
                roundEventParameters.RoundSummaryStartedTs, 
                roundEventParameters.RoundSummaryCompletedTs);
        }

        private static System.Collections.Generic.Dictionary<string, object> GetCustomRoundEventParameters(RoundEventParameters roundEventParameters)
        {
            // "is_in_time" is assigned twice; indexer initializers run in order, so the final
            // value is roundEventParameters.IsInTime and the earlier false is overwritten.
            return new System.Collections.Generic.Dictionary<string, object>
            {
                ["player_round_id"] = roundEventParameters.PlayerRoundId,
                ["user_id"] = roundEventParameters.UserId,
                ["city_id"] = roundEventParameters.CityId,
                ["session_id"] = roundEventParameters.SessionId,
                ["server_ts"] = roundEventParameters.DateTime,
                ["event"] = roundEventParameters.Event,
                ["is_in_time"] = false,
                ["client_round_summary_started_ts"] = roundEventParameters.RoundSummaryStartedTs,
                ["client_round_summary_completed_ts"] = roundEventParameters.RoundSummaryCompletedTs,
                ["is_in_time"] = roundEventParameters.IsInTime
            };
        }

        /// <summary>
        /// Turns the dates into Unix timestamps and decides isInTime; without dates both timestamps
        /// stay 0 and isInTime stays false.
        /// </summary>
        private static RoundEventParameters GetRoundEventParameters(RoundUserResult roundUserResult, RoundMetricsDates dates = null)
        {
            long roundSummaryStartedTs = 0;
            long roundSummaryCompletedTs = 0;
            var isInTime = false;

            if (dates != null)
            {
                roundSummaryStartedTs = dates.StartTime.ToUnixTime();
                roundSummaryCompletedTs = dates.CompleteTime.ToUnixTime();
                // Both bounds are inclusive: with start 12:00:00 and completion 12:00:05, a result
                // at 12:00:05 is in time, but one at 12:00:06 is not.
                isInTime = roundUserResult.DateTime >= dates.StartTime && roundUserResult.DateTime <= dates.CompleteTime;
            }
            
            return new RoundEventParameters(roundUserResult.UserId,
                roundUserResult.CityId,
                roundUserResult.SessionId,
                roundUserResult.PlayerRoundId,
                roundUserResult.DateTime,
                roundUserResult.Event,
                isInTime,
                roundSummaryStartedTs,
                roundSummaryCompletedTs);
        }
    }
}

/*
 * Records when the end-of-round overlaps start and complete. OnStart subscribes to the room's two
 * overlap events, and each handler stores the current server time in the metrics repository as the
 * start or complete time. OnStop removes both subscriptions, so nothing is recorded while stopped;
 * initialization and disposal do nothing.
 */
using BB.Features.RoundMetrics.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.RoundMetrics
{
    internal class RoundMetricsModuleController : ModuleControllerBase
    {
        #region Fields
        
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IRoundMetricsRepository _roundMetricsRepository;
        
        #endregion


        #region Ctor

        public RoundMetricsModuleController(BingoEventAggregator bingoEventAggregator, IRoundMetricsRepository roundMetricsRepository)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _roundMetricsRepository = roundMetricsRepository;
        }
            
        #endregion

        public override bool HasFastInitialization => true;

        #region Input

        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            // Each subscription here is paired with an unsubscription of the same handler in
            // OnStop.
            _bingoEventAggregator.Room.EndRoundOverlapsStarted.Subscribe(OnEndRoundOverlapsStarted);
            _bingoEventAggregator.Room.EndRoundOverlapsCompleted.Subscribe(OnEndRoundOverlapsCompleted);
        }
        
        protected override void OnStop()
        {
            _bingoEventAggregator.Room.EndRoundOverlapsStarted.Unsubscribe(OnEndRoundOverlapsStarted);
            _bingoEventAggregator.Room.EndRoundOverlapsCompleted.Unsubscribe(OnEndRoundOverlapsCompleted);
        }

        protected override void OnDispose() { }
        
        #endregion

        #region Internal
        
        private void OnEndRoundOverlapsStarted()
        {
            // The server time is read when the event fires, not when the controller starts.
            _roundMetricsRepository.SetStartTime(ServerTime.Now);
        }
        
        private void OnEndRoundOverlapsCompleted()
        {
            // Recorded independently of the start handler; the controller does not check that a
            // start time was set first.
            _roundMetricsRepository.SetCompleteTime(ServerTime.Now);
        }

        #endregion
    }
}

/*
 * Measures how long the game stays paused while monitoring runs: a pause records the current time,
 * and the next resume raises a GamePause event from that time to now.
 */
using System;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringGamePauseProcessor : ILoadingMonitoringProcessor
    {
        private readonly LoadingMonitoringEventAggregator _monitoringEventAggregator;
        private readonly GameEventAggregator _gameEventAggregator;

        /// <summary>
        /// Zero means no pause is pending; a second pause before a resume overwrites the first
        /// time.
        /// </summary>
        private TimeSpan _pauseTime = TimeSpan.Zero;

        public LoadingMonitoringGamePauseProcessor(LoadingMonitoringEventAggregator monitoringEventAggregator, GameEventAggregator gameEventAggregator)
        {
            _monitoringEventAggregator = monitoringEventAggregator;
            _gameEventAggregator = gameEventAggregator;
        }

        public void Start()
        {
            _gameEventAggregator.GamePaused.Subscribe(OnGamePaused);
            _gameEventAggregator.GameResumed.Subscribe(OnGameResumed);
        }

        public void Stop()
        {
            _gameEventAggregator.GamePaused.Unsubscribe(OnGamePaused);
            _gameEventAggregator.GameResumed.Unsubscribe(OnGameResumed);
        }

        private void OnGamePaused()
        {
            _pauseTime = LoadingMonitoringTime.SinceStart;
        }
        
        private void OnGameResumed()
        {
            // Example: paused at 10 s and resumed at 14 s gives start 10 and duration 4 s. A
            // resume with no recorded pause raises nothing.
            if (_pauseTime != TimeSpan.Zero)
            {
                _monitoringEventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent("Game Pause", 
                    LoadingMonitoringEventCategory.GamePause, 
                    _pauseTime.TotalSeconds, (LoadingMonitoringTime.SinceStart - _pauseTime).TotalSeconds));

                _pauseTime = TimeSpan.Zero;
            }
        }
    }
}

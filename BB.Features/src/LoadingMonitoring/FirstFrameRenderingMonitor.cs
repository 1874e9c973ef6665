/*
 * Detects slowdowns in first-frame rendering by timing the span between OnRenderStarted and
 * OnRenderFinished and comparing it with the value kept in application settings. When the new time
 * is more than 1.8 times the stored one, it reports a silent FirstFrameRenderSpike error, then
 * stores the new time. While a render is being timed, it also logs each change in the collection
 * counts of garbage-collector generations 1 and 2. It measures only when dynamic config enables it
 * and AuthSessionIndex is 1.
 */
using System;
using System.Collections.Generic;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using DynamicConfig;
using Monosyne;
using Monosyne.Utils;
using XLog;

namespace BB.Features.LoadingMonitoring
{
    public class FirstFrameRenderingMonitor : IFirstFrameRenderingMonitor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FirstFrameRenderingMonitor));
        private TimeSpan? _startTime;
        private readonly SettingProperty<double> _firstFrameRenderTime;
        private readonly ISilentErrorHandler _silentErrorHandler;
        private readonly Game _game;
        private readonly bool _enabled;
        /// <summary>
        /// Last seen collection count per GC generation, so a log line is written only when a count
        /// changes.
        /// </summary>
        private readonly Dictionary<int, int> _gcCollectionCounts = new Dictionary<int, int>();

        private const float Threashold = 1.8f;
            
        public FirstFrameRenderingMonitor(IDynamicConfig dynamicConfig, ApplicationSettings applicationSettings, ISilentErrorHandler silentErrorHandler, Game game)
        {
            _firstFrameRenderTime = applicationSettings.FirstFrameRenderTime;
            _silentErrorHandler = silentErrorHandler;
            _game = game;
            // A missing config key leaves the monitor disabled.
            if (!dynamicConfig.TryGet("loading_monitoring:first_frame_monitor_enabled", out _enabled))
            {
                _enabled = false;
            }
        }

        public void OnRenderStarted()
        {
            if (_enabled && LaunchSession.AuthSessionIndex == 1)
            {
                _startTime = LoadingMonitoringTime.SinceStart;
                _game.FramePulse.FramePulsate += OnFramePulsate;
            }
        }
        
        public void OnRenderFinished()
        {
            _game.FramePulse.FramePulsate -= OnFramePulsate;
            
            if (_enabled && _startTime != null && LaunchSession.AuthSessionIndex == 1)
            {
                var totalMilliseconds = (LoadingMonitoringTime.SinceStart - _startTime.Value).TotalMilliseconds;
                
                // A stored value near zero is skipped so it never serves as the base. With a
                // previous 500 ms, a spike is reported only above 900 ms.
                if (_firstFrameRenderTime.HasValue && Math.Abs(_firstFrameRenderTime.Value) > 0.00001f &&
                    totalMilliseconds > Threashold * _firstFrameRenderTime.Value)
                {
                    _silentErrorHandler.Handle(new ReportableError(Errors.FirstFrameRenderSpike,
                        String.Format("FirstFrame render time increased from {0} to {1}", _firstFrameRenderTime.Value, totalMilliseconds)));
                }
                
                // The measured time replaces the stored one whether or not a spike was reported.
                _firstFrameRenderTime.Value = totalMilliseconds;
            }
        }

        public void Dispose()
        {
            _game.FramePulse.FramePulsate -= OnFramePulsate;
        }

        private void OnFramePulsate(float time)
        {
            for (var genIndex = 1; genIndex <= 2; genIndex ++)
            {
                var gcCount = GC.CollectionCount(genIndex);
                // The first pulse only records the counts, since there is no earlier value to
                // compare.
                if (_gcCollectionCounts.ContainsKey(genIndex) && _gcCollectionCounts[genIndex] != gcCount)
                {
                    Log.Info($"GC called for [{genIndex}] generation. Current count is {gcCount}");
                }

                _gcCollectionCounts[genIndex] = gcCount;
            }
        }
    }
}

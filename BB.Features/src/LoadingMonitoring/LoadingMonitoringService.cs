/*
 * Runs a monitoring session whose start is entirely in the constructor. It fills the shared
 * context from settings, starts every processor and then every reporter, and waits for
 * LoadingFinished. When that fires, it marks the context as no longer monitored and stops
 * processors and then reporters, once only, because it unsubscribes first. Initialize is separate:
 * it runs only once and forwards a non-zero game-init time to the events processor as a
 * launch-funnel event.
 */
using System;
using BB.Utils;
using EventStream;
using BB.Features.EventStream;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringService : ILoadingMonitoringInitializer
    {
        private readonly ILoadingMonitoringReporter[] _reporters;
        private readonly ILoadingMonitoringEventsProcessor _eventsProcessor;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringContext _monitoringContext;
        private readonly ILoadingMonitoringProcessor[] _processors;
        private bool _initialized;

        public bool Initialized => _initialized;

        public LoadingMonitoringService(
            ILoadingMonitoringReporter[] reporters,
            ILoadingMonitoringProcessor[] processors,
            ILoadingMonitoringEventsProcessor eventsProcessor,
            LoadingMonitoringEventAggregator eventAggregator,
            ILoadingSegmentComposer loadingSegmentComposer,
            ILoadingMonitoringContext monitoringContext,
            ILoadingMonitoringSettings monitoringSettings)
        {
            _reporters = reporters;
            _eventsProcessor = eventsProcessor;
            _processors = processors;
            _eventAggregator = eventAggregator;
            _monitoringContext = monitoringContext;
            
            loadingSegmentComposer.AddSegment("loading_monitoring");

            // The context is filled before any processor or reporter starts, so anything they read
            // from it at Start already holds the configured values.
            SetupLaunchMonitoringContext(monitoringSettings);
            
            for (int i = 0; i < _processors.Length; i++)
            {
                _processors[i].Start();
            }
            
            for (int i = 0; i < _reporters.Length; i++)
            {
                _reporters[i].Start();
            }
            
            _eventAggregator.LoadingFinished.Subscribe(OnLoadingFinished);
        }

        public void Initialize(TimeSpan gameInitEventTime)
        {
            // Repeated calls return at once; Initialized becomes true even when no event is sent.
            if (_initialized) return;
            _initialized = true;
            // A zero time means no GAME_INIT event is recorded.
            if (gameInitEventTime != TimeSpan.Zero)
            {
                _eventsProcessor.ProcessLaunchFunnelEvent("GAME_INIT", gameInitEventTime);
            }
        }
        
        private void OnLoadingFinished(string _)
        {
            // Unsubscribing first keeps a second LoadingFinished from stopping everything again.
            _eventAggregator.LoadingFinished.Unsubscribe(OnLoadingFinished);
            _monitoringContext.Monitored = false;
            
            for (int i = 0; i < _processors.Length; i++)
            {
                _processors[i].Stop();
            }
            
            for (int i = 0; i < _reporters.Length; i++)
            {
                _reporters[i].Stop();
            }
        }
        
        private void SetupLaunchMonitoringContext(ILoadingMonitoringSettings settings)
        {
            _monitoringContext.MonitoredControllers = settings.MonitoredControllers;
            _monitoringContext.MonitoredTaskGraphs = settings.MonitoredTaskGraphs;
            _monitoringContext.MonitoredResponsesDeserialization = settings.MonitoredResponsesDeserialization;
            _monitoringContext.TotalReportThresholdMs = settings.TotalReportThresholdMs;
            // View monitoring is always off, whatever the settings say.
            _monitoringContext.MonitorViews = false;
            _monitoringContext.Monitored = true;
        }
    }
}

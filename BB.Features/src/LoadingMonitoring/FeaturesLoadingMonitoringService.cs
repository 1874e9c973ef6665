/*
 * Runs one feature-loading measurement at a time. A FeatureLoadingStarted event for a feature this
 * instance has not yet measured marks the shared context as monitored, configures it, and starts
 * every injected processor and reporter. The service then waits for LoadingFinished or
 * LoadingCancelled with the same name, or for a two-minute timer. Any of these endings stops the
 * processors and reporters and resubscribes to start events. Only a finish sends FEATURE_LOADED
 * and records the feature, so this instance does not measure it again.
 */
using System.Collections.Generic;
using BB.Controllers;
using BB.Features.EventStream;
using BB.Features.Utils.ControllerInitializer;
using EventStream;
using Monosyne;
using Monosyne.Utils;
using XLog;

namespace BB.Features.LoadingMonitoring
{
    using System;

    public class FeaturesLoadingMonitoringService : IAuthScopeControllerInitializer, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FeaturesLoadingMonitoringService));

        /// <summary>
        /// 120000 ms is two minutes; when it elapses, the current feature is treated as cancelled.
        /// </summary>
        private const int FeatureMonitoringTimeoutMs = 120000;

        private readonly IFeaturesReporter[] _featuresReporters;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringContext _monitoringContext;
        private readonly IFeaturesLoadingMonitoringSettings _settings;
        private readonly IEventStream _eventStream;
        private readonly AmbientContext _ambientContext;
        private readonly ILoadingMonitoringProcessor[] _processors;
        private readonly GameTimer _timer;

        /// <summary>
        /// Name of the feature being measured; it stays set after monitoring stops, and the finish
        /// and cancel handlers compare against it.
        /// </summary>
        private string _feature;
        /// <summary>
        /// Features that finished loading; a cancelled or timed-out feature is not added and can be
        /// measured again.
        /// </summary>
        private readonly List<string> _measuredFeatures = new List<string>();
        
        public FeaturesLoadingMonitoringService(
            IFeaturesReporter[] featuresReporters, 
            ILoadingMonitoringProcessor[] processors,
            LoadingMonitoringEventAggregator eventAggregator, 
            ILoadingSegmentComposer loadingSegmentComposer,
            ILoadingMonitoringContext monitoringContext, 
            IFeaturesLoadingMonitoringSettings settings,
            IEventStream eventStream,
            AmbientContext ambientContext, 
            Monosyne.Game game)
        {
            _featuresReporters = featuresReporters;
            _processors = processors;
            
            _eventAggregator = eventAggregator;
            _monitoringContext = monitoringContext;
            _settings = settings;
            _eventStream = eventStream;
            _ambientContext = ambientContext;
            
            loadingSegmentComposer.AddSegment("features_loading_monitoring");
            
            // The timer is created and then stopped so that it only counts while a feature is
            // monitored; StartMonitoring starts it.
            _timer = new GameTimer(FeatureMonitoringTimeoutMs, 
                game.FramePulse, GameTimer.TimerMode.Milliseconds);
            _timer.Elapsed += OnFeatureMeasureTimeout;
            _timer.Stop();

            // Subscribed here and again in StopMonitoring, and removed in LoadingStarted, so at
            // most one start is accepted per measurement.
            _eventAggregator.FeatureLoadingStarted.Subscribe(LoadingStarted);
        }
        
        public void Initialize(ControllerBase controller)
        {
        }

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Elapsed -= OnFeatureMeasureTimeout;
                _timer.Stop();
            }
        }

        private void LoadingStarted(string featureName)
        {
            // The shared Monitored flag refuses a new start while a measurement is running.
            if (_monitoringContext.Monitored)
            {
                Log.Info($"cannot start feature [{featureName}] monitoring as [{_feature}] already monitored");
                return;
            }
            
            if (_measuredFeatures.Contains(featureName))
            {
                Log.Info($"feature [{featureName}] was already measured in this session");
                return;
            }

            // Unsubscribing before the run starts keeps further start events from reaching this
            // handler until StopMonitoring resubscribes.
            _eventAggregator.FeatureLoadingStarted.Unsubscribe(LoadingStarted);
            
            _feature = featureName;
            _ambientContext.SetLoadingMonitoringFeature(_feature);
            
            // Context setup comes before StartMonitoring so the start time and filters are in
            // place before any processor or reporter starts.
            SetupFeatureMonitoringContext();
            StartMonitoring();
        }

        private void OnFeatureMeasureTimeout()
        {
            OnLoadingCancelled(_feature);
        }

        private void OnLoadingFinished(string featureName)
        {
            // Ignores finishes that arrive when nothing is monitored or that name a different
            // feature.
            if (!_monitoringContext.Monitored || !_feature.Equals(featureName))
            {
                return;
            }
            
            _eventAggregator.LoadingFinished.Unsubscribe(OnLoadingFinished);
            _eventAggregator.LoadingCancelled.Unsubscribe(OnLoadingCancelled);
            
            StopMonitoring();

            var timeSpan = LoadingMonitoringTime.SinceStart;
            _eventStream.SendAsync(GeneratedEvents.FEATURE_LOADED((float)timeSpan.TotalSeconds));
            
            _measuredFeatures.Add(_feature);
        }

        private void OnLoadingCancelled(string featureName)
        {
            if (!_monitoringContext.Monitored || !_feature.Equals(featureName))
            {
                return;
            }
            
            Log.Info($"feature [{featureName}] monitoring cancelled");
            
            _eventAggregator.LoadingFinished.Unsubscribe(OnLoadingFinished);
            _eventAggregator.LoadingCancelled.Unsubscribe(OnLoadingCancelled);
            
            StopMonitoring();
        }
        
        private void StartMonitoring()
        {
            Log.Info($"Start Monitor [{_feature}]");
            
            _monitoringContext.Monitored = true;

            foreach (var processor in _processors)
            {
                processor.Start();
            }

            foreach (var reporter in _featuresReporters)
            {
                reporter.Start();
            }

            // Finish and cancel handlers are attached only while monitoring, and whichever of them
            // ends the run removes both.
            _eventAggregator.LoadingFinished.Subscribe(OnLoadingFinished);
            _eventAggregator.LoadingCancelled.Subscribe(OnLoadingCancelled);
            
            _timer.Start();
        }
        
        private void StopMonitoring()
        {
            Log.Info($"Stop Monitor [{_feature}]");
            
            _monitoringContext.Monitored = false;
            
            foreach (var processor in _processors)
            {
                processor.Stop();
            }

            foreach (var reporter in _featuresReporters)
            {
                reporter.Stop();
            }
            
            // Resubscribing here reopens the service to the next feature, whether this run
            // finished, was cancelled or timed out.
            _eventAggregator.FeatureLoadingStarted.Subscribe(LoadingStarted);
            
            _timer.Stop();
        }

        private void SetupFeatureMonitoringContext()
        {
            LoadingMonitoringTime.StartTime = DateTime.Now;
            
            // A null MonitoredControllers means no allow-list, so the controller processors track
            // every controller not named in IgnoredControllers.
            _monitoringContext.MonitoredControllers = null;
            _monitoringContext.IgnoredControllers = _settings.IgnoredControllers;
            _monitoringContext.MonitoredTaskGraphs = null;
            _monitoringContext.MonitoredResponsesDeserialization = null;
            _monitoringContext.TotalReportThresholdMs = 0;
            _monitoringContext.MonitorViews = true;
        }
    }
}

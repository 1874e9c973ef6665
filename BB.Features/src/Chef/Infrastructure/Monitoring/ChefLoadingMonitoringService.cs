/*
 * Measures how long Chef takes to open and to switch pages, and sends each measurement to
 * analytics together with resource download figures, merged loading-operation time and summed API
 * request time. Start records the start time and starts the three data providers, and the
 * StartupFinished event then reports the opening analytics and stops them. Each later page
 * navigation restarts the clock and the providers on PageNavigationStarted and reports on
 * PageNavigationFinished. PageNavigationFailed stops the providers without reporting, and Dispose
 * unsubscribes and stops them.
 */
using System;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Context;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefLoadingMonitoringService : IChefLoadingMonitoringService, IDisposable
    {
        private readonly ChefOpeningType _openingType;
        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        private readonly IChefResourcesDownloadingDataProvider _resourcesDownloadingDataProvider;
        private readonly IChefCpuLoadingOperationsDurationProvider _cpuLoadingOperationsDurationProvider;
        private readonly IChefApiRequestsExecutionDurationProvider _apiRequestsExecutionDurationProvider;
        private readonly IChefAnalytics _chefAnalytics;
        
        /// <summary>
        /// Set by Start and by each navigation start, and every reported loading duration is
        /// measured from it.
        /// </summary>
        private DateTime _startTime;

        public ChefLoadingMonitoringService(ChefOpeningType openingType, 
            ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator, 
            IChefResourcesDownloadingDataProvider resourcesDownloadingDataProvider,
            IChefCpuLoadingOperationsDurationProvider cpuLoadingOperationsDurationProvider,
            IChefApiRequestsExecutionDurationProvider apiRequestsExecutionDurationProvider,
            IChefAnalytics chefAnalytics)
        {
            _openingType = openingType;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _resourcesDownloadingDataProvider = resourcesDownloadingDataProvider;
            _cpuLoadingOperationsDurationProvider = cpuLoadingOperationsDurationProvider;
            _apiRequestsExecutionDurationProvider = apiRequestsExecutionDurationProvider;
            _chefAnalytics = chefAnalytics;
        }

        public void Start()
        {
            _startTime = Time.Now;
            
            // Providers are started and cleared before any completion event can be handled, so the
            // first report covers only work done since this point.
            StartDataProviders();
            SubscribeToEvents();
        }

        public void Dispose()
        {
            // Reverses Start: navigation events are no longer handled, then the providers stop
            // collecting.
            UnsubscribeFromEvents();
            StopDataProviders();
        }
        
        private void SubscribeToEvents()
        {
            _loadingMonitoringEventAggregator.StartupFinished.Subscribe(OnStartupFinished);
            _loadingMonitoringEventAggregator.PageNavigationStarted.Subscribe(OnPageNavigationStarted);
            _loadingMonitoringEventAggregator.PageNavigationFinished.Subscribe(OnPageNavigationFinished);
            _loadingMonitoringEventAggregator.PageNavigationFailed.Subscribe(OnPageNavigationFailed);
        }

        private void UnsubscribeFromEvents()
        {
            _loadingMonitoringEventAggregator.StartupFinished.Unsubscribe(OnStartupFinished);
            _loadingMonitoringEventAggregator.PageNavigationStarted.Unsubscribe(OnPageNavigationStarted);
            _loadingMonitoringEventAggregator.PageNavigationFinished.Unsubscribe(OnPageNavigationFinished);
            _loadingMonitoringEventAggregator.PageNavigationFailed.Unsubscribe(OnPageNavigationFailed);
        }
        
        private void OnStartupFinished((ChefLinkAction chefLinkAction, ChefStartupContext startupContext) details)
        {
            ChefLinkAction linkAction = details.chefLinkAction;
            ChefStartupContext startupContext = details.startupContext;

            // Example: with Start at time T and StartupFinished at T plus 2.5 s, 2.5 seconds is
            // reported as the whole loading time, alongside the separate download,
            // loading-operation and API figures.
            float loadingDurationSeconds = (float)(Time.Now - _startTime).TotalSeconds;

            // Provider values are read here, while they still cover exactly the span since the
            // last start.
            ChefResourcesDownloadingData resourcesDownloadingData = _resourcesDownloadingDataProvider.GetData();
                
            _chefAnalytics.SendChefOpeningAnalytics(
                linkAction.ChefId,
                linkAction.Link,
                startupContext.Page,
                _openingType,
                startupContext.IsTutorialHasSteps,
                resourcesDownloadingData.DownloadedCount,
                resourcesDownloadingData.TotalCount,
                resourcesDownloadingData.DownloadDurationSeconds,
                _cpuLoadingOperationsDurationProvider.GetDuration(),
                _apiRequestsExecutionDurationProvider.GetDuration(),
                loadingDurationSeconds);

            // Stopping freezes the providers until the next navigation start, so work done after
            // the page is shown is not counted.
            StopDataProviders();
        }
        
        private void OnPageNavigationStarted()
        {
            _startTime = Time.Now;
            
            // Only the clock and the providers restart, and starting the providers also clears the
            // data from the previous measurement, while this service's own subscriptions stay in
            // place.
            StartDataProviders();
        }

        private void OnPageNavigationFinished((int chefId, ChefPage page, ChefPage additionalPage) details)
        {
            int chefId = details.chefId;
            ChefPage page = details.page;
            ChefPage additionalPage = details.additionalPage;
            
            // If PageNavigationFinished arrives without a preceding PageNavigationStarted, the
            // duration is measured from the last Start or navigation start.
            float loadingDurationSeconds = (float)(Time.Now - _startTime).TotalSeconds;

            ChefResourcesDownloadingData resourcesDownloadingData = _resourcesDownloadingDataProvider.GetData();
                
            _chefAnalytics.SendPageSwitched(
                chefId,
                page,
                additionalPage,
                resourcesDownloadingData.DownloadedCount,
                resourcesDownloadingData.TotalCount,
                resourcesDownloadingData.DownloadDurationSeconds,
                _cpuLoadingOperationsDurationProvider.GetDuration(),
                _apiRequestsExecutionDurationProvider.GetDuration(),
                loadingDurationSeconds);
            
            StopDataProviders();
        }

        private void OnPageNavigationFailed()
        {
            // A failed navigation sends no analytics, and its collected data is cleared when the
            // providers are next started.
            StopDataProviders();
        }
        
        private void StartDataProviders()
        {
            _resourcesDownloadingDataProvider.Start();
            _cpuLoadingOperationsDurationProvider.Start();
            _apiRequestsExecutionDurationProvider.Start();
        }

        private void StopDataProviders()
        {
            _resourcesDownloadingDataProvider.Stop();
            _cpuLoadingOperationsDurationProvider.Stop();
            _apiRequestsExecutionDurationProvider.Stop();
        }
    }
}

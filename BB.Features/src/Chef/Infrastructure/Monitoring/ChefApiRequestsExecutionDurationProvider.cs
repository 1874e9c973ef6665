/*
 * Sums the server-reported execution time of API requests raised through ApiRequestExecuted
 * between Start and Stop. Only RPC methods that the Chef API reports as trackable are counted.
 * Start resets the total to zero and subscribes, while Stop only unsubscribes and keeps the total.
 * As a result, GetDuration can still be read after Stop and returns seconds.
 */
using System;
using BB.Features.Chef.Infrastructure.Communication;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefApiRequestsExecutionDurationProvider : IChefApiRequestsExecutionDurationProvider
    {
        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        private readonly IChefApi _chefApi;

        private TimeSpan _apiRequestsDuration;

        public ChefApiRequestsExecutionDurationProvider(ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator,
            IChefApi chefApi)
        {
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _chefApi = chefApi;
        }

        public float GetDuration()
        {
            // Durations of overlapping requests are simply added, so two concurrent 300 ms
            // requests report 0.6 s.
            return (float)_apiRequestsDuration.TotalSeconds;
        }

        public void Start()
        {
            _apiRequestsDuration = TimeSpan.Zero;

            SubscribeToEvents();
        }

        public void Stop()
        {
            UnsubscribeFromEvents();
        }

        private void SubscribeToEvents()
        {
            _loadingMonitoringEventAggregator.ApiRequestExecuted.Subscribe(OnApiRequestExecuted);
        }

        private void UnsubscribeFromEvents()
        {
            _loadingMonitoringEventAggregator.ApiRequestExecuted.Unsubscribe(OnApiRequestExecuted);
        }

        private void OnApiRequestExecuted((string rpcMethod, TimeSpan duration) details)
        {
            string rpcMethod = details.rpcMethod;
            TimeSpan duration = details.duration;

            if (_chefApi.CheckIfTrackableRpcMethod(rpcMethod))
            {
                // Reset only by Start, so the sum covers every trackable request since the last
                // Start.
                _apiRequestsDuration += duration;
            }
        }
    }
}

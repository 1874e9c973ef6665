/*
 * Decorates an IAsyncUiFactory so that each view created through either CreateAsync overload is
 * timed with a stopwatch. When the result is completed, its duration is reported through the
 * aggregator's ViewCreated event. The inner factory's result is always returned unchanged, and a
 * creation that is not completed is returned without raising an event.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Core;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefAsyncUiFactoryMonitoringDecorator : IAsyncUiFactory
    {
        private readonly IAsyncUiFactory _asyncUiFactory;

        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public ChefAsyncUiFactoryMonitoringDecorator(IAsyncUiFactory asyncUiFactory, ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _asyncUiFactory = asyncUiFactory;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public Task<OperationResult<TView>> CreateAsync<TView>(bool initialize = true, CancellationToken cancellationToken = default) where TView : IContentView
        {
            return WrapMeasurementAsync(() => _asyncUiFactory.CreateAsync<TView>(initialize, cancellationToken));
        }

        public Task<OperationResult<TView>> CreateAsync<TView>(string path, bool initialize = true, CancellationToken cancellationToken = default) where TView : IContentView
        {
            return WrapMeasurementAsync(() => _asyncUiFactory.CreateAsync<TView>(path, initialize, cancellationToken));
        }

        private async Task<OperationResult<TView>> WrapMeasurementAsync<TView>(Func<Task<OperationResult<TView>>> createFunc)
        {
            // The stopwatch covers the whole awaited creation, including any asynchronous waiting,
            // not only the work done on this thread.
            var sw = Stopwatch.StartNew();

            // If the inner creation throws, the exception propagates from the await and no event
            // is raised.
            OperationResult<TView> result = await createFunc.Invoke();

            if (result.IsCompleted)
            {
                // ElapsedMilliseconds is a whole number, so a creation shorter than one
                // millisecond reports zero.
                _loadingMonitoringEventAggregator.ViewCreated.Raise(TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds));
            }

            return result;
        }
    }
}

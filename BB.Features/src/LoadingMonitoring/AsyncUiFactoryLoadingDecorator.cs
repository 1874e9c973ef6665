/*
 * Times asynchronous view creation for the loading monitor and reports each completed view as a
 * View event. Both CreateAsync overloads pass their call through WrapMeasurementAsync. It skips
 * timing entirely unless the context is monitored and view monitoring is on, and it reads these
 * flags on each call rather than once.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Core;

namespace BB.Features.LoadingMonitoring
{
    public class AsyncUiFactoryLoadingDecorator : IAsyncUiFactory
    {
        private readonly IAsyncUiFactory _instance;
        private readonly LoadingMonitoringEventAggregator _monitoringEventAggregator;
        private readonly ILoadingMonitoringContext _monitoringContext;

        public AsyncUiFactoryLoadingDecorator(IAsyncUiFactory asyncUiFactory, LoadingMonitoringEventAggregator monitoringEventAggregator, ILoadingMonitoringContext monitoringContext)
        {
            _instance = asyncUiFactory;
            _monitoringEventAggregator = monitoringEventAggregator;
            _monitoringContext = monitoringContext;
        }

        public Task<OperationResult<TView>> CreateAsync<TView>(bool initialize = true, CancellationToken token = default) where TView : IContentView => WrapMeasurementAsync<TView>(() => _instance.CreateAsync<TView>(initialize, token));

        public Task<OperationResult<TView>> CreateAsync<TView>(string path, bool initialize = true, CancellationToken token = default) where TView : IContentView =>
            WrapMeasurementAsync<TView>(() => _instance.CreateAsync<TView>(path, initialize, token), path);

        private async Task<OperationResult<TView>> WrapMeasurementAsync<TView>(System.Func<Task<OperationResult<TView>>> createFunc, string path = null)
        {
            if (!_monitoringContext.Monitored || !_monitoringContext.MonitorViews)
            {
                return await createFunc();
            }

            Stopwatch sw = Stopwatch.StartNew();
            OperationResult<TView> res = await createFunc();

            // Results that are not completed raise nothing but are still returned to the caller.
            if (res.IsCompleted)
            {
                var end = sw.Elapsed;
                // The event start is back-dated by the elapsed creation time, so 20.0 s since
                // start and 1.5 s elapsed give start 18.5 s and length 1.5 s. The name uses the
                // path when one is given, else the view type name.
                var sinceStart = LoadingMonitoringTime.SinceStart - end;
                var name = $"View: {path ?? typeof(TView).Name}";

                _monitoringEventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(name, LoadingMonitoringEventCategory.View, sinceStart.TotalSeconds, end.TotalSeconds));
            }


            return res;
        }
    }
}

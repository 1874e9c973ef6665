/*
 * Decorates a controller builder so that Build, BuildBase and their async forms are each timed and
 * reported through the aggregator's ControllerBuilt event. Set, WithCanvas and WithContext return
 * a new decorator around the inner builder's result, which keeps the measurement on the whole
 * fluent chain. Timing uses a disposable that carries the event-raising action, and each using
 * block disposes it when the inner call returns or throws.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BB.Controllers;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefControllerBuilderLoadingMonitoringDecorator<T> : IControllerBuilder<T> where T : ControllerBase
    {
        private readonly IControllerBuilder<T> _controllerBuilder;

        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public ChefControllerBuilderLoadingMonitoringDecorator(IControllerBuilder<T> controllerBuilder, ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _controllerBuilder = controllerBuilder;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public ControllerBase BuildBase()
        {
            // The return value is computed before the using block disposes, so the measured time
            // covers the whole inner call.
            using (WrapMeasurement())
            {
                return _controllerBuilder.BuildBase();
            }
        }

        public async Task<ControllerBase> BuildBaseAsync()
        {
            // Because the await sits inside the using block, disposal waits for the asynchronous
            // build to finish instead of happening as soon as the task is returned.
            using (WrapMeasurement())
            {
                return await _controllerBuilder.BuildBaseAsync();
            }
        }

        public T Build()
        {
            using (WrapMeasurement())
            {
                return _controllerBuilder.Build();
            }
        }

        public async Task<T> BuildAsync()
        {
            using (WrapMeasurement())
            {
                return await _controllerBuilder.BuildAsync();
            }
        }

        public IControllerBuilder<T> Set(Action<T> modifier)
        {
            // Wraps the builder returned by the inner call, so calls chained after Set, WithCanvas
            // or WithContext still go through this decorator.
            return new ChefControllerBuilderLoadingMonitoringDecorator<T>(_controllerBuilder.Set(modifier), _loadingMonitoringEventAggregator);
        }

        public IControllerBuilder<T> WithCanvas(ContainerNode canvas)
        {
            return new ChefControllerBuilderLoadingMonitoringDecorator<T>(_controllerBuilder.WithCanvas(canvas), _loadingMonitoringEventAggregator);
        }

        public IControllerBuilder<T> WithContext(IViewContext viewContext)
        {
            return new ChefControllerBuilderLoadingMonitoringDecorator<T>(_controllerBuilder.WithContext(viewContext), _loadingMonitoringEventAggregator);
        }

        /// <summary>
        /// Each call starts its own stopwatch, so nested or concurrent builds are each measured on
        /// their own.
        /// </summary>
        private IDisposable WrapMeasurement()
        {
            var sw = Stopwatch.StartNew();

            var disposableSource = new DisposableSource(() =>
            {
                // The elapsed time is read when this action runs, so the value is the time from
                // WrapMeasurement to the end of the using block.
                _loadingMonitoringEventAggregator.ControllerBuilt.Raise(TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds));
            });

            return disposableSource;
        }
    }
}

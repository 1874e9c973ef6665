/*
 * Decorates a controller builder so each build is timed and reported as a ControllerBuilt event
 * with the controller type name. Each built controller gets the state observer attached through
 * WithStateObserver. The configuration methods forward to the inner builder but return the
 * decorator, which keeps later Build calls on the timed path.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.LoadingMonitoring
{
    public class ControllerBuilderLoadingDecorator<T> : IControllerBuilder<T>
        where T : ControllerBase
    {
        private readonly IControllerBuilder<T> _instance;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly IControllerStateObserver _controllerStateObserver;

        public ControllerBuilderLoadingDecorator(IControllerBuilder<T> instance, LoadingMonitoringEventAggregator eventAggregator, IControllerStateObserver controllerStateObserver)
        {
            _instance = instance;
            _eventAggregator = eventAggregator;
            _controllerStateObserver = controllerStateObserver;
        }

        public ControllerBase BuildBase()
        {
            // The using scope ends when the method returns or throws, so the event fires even when
            // the inner build fails. In the async variants it fires only after the awaited build
            // finishes.
            using var _ = WrapMeasurement<T>();

            return _instance.BuildBase().WithStateObserver(_controllerStateObserver);
        }

        public async Task<ControllerBase> BuildBaseAsync()
        {
            using var _ = WrapMeasurement<T>();

            return (await _instance.BuildBaseAsync()).WithStateObserver(_controllerStateObserver);
        }

        public T Build()
        {
            using var _ = WrapMeasurement<T>();

            // The observer is attached first, and then the result is cast back to T.
            return (T)_instance.Build().WithStateObserver(_controllerStateObserver);
        }

        public async Task<T> BuildAsync()
        {
            using var _ = WrapMeasurement<T>();

            return (T)(await _instance.BuildAsync()).WithStateObserver(_controllerStateObserver);
        }

        public IControllerBuilder<T> Set(Action<T> modifier)
        {
            _instance.Set(modifier);

            return this;
        }

        public IControllerBuilder<T> WithCanvas(ContainerNode canvas)
        {
            _instance.WithCanvas(canvas);

            return this;
        }

        public IControllerBuilder<T> WithContext(IViewContext viewContext)
        {
            _instance.WithContext(viewContext);

            return this;
        }

        private IDisposable WrapMeasurement<TClass>()
        {
            Stopwatch sw = Stopwatch.StartNew();

            // ElapsedMilliseconds counts whole milliseconds, so a build of 12.7 ms is reported as
            // 12 ms.
            return new DisposableSource(() => { _eventAggregator.ControllerBuilt.Raise((typeof(TClass).Name, TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds))); });
        }
    }
}

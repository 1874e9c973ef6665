/*
 * Decorates the controller factory so each CreateEx call is timed and reported as a
 * ControllerCreated event, and each returned builder is wrapped in
 * ControllerBuilderLoadingDecorator. Creation and building are therefore measured separately. The
 * factory event covers only obtaining the builder, while the wrapped builder reports its own
 * ControllerBuilt event when it builds. The processor passed in is handed to every wrapped builder
 * as its state observer.
 */
using System;
using System.Diagnostics;
using BB.Controllers;
using Ioc;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.LoadingMonitoring
{
    public class ControllerFactoryLoadingDecorator : IControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringControllerStateProcessor _controllerStateProcessor;

        public ControllerFactoryLoadingDecorator(IControllerFactory controllerFactory, LoadingMonitoringEventAggregator eventAggregator, ILoadingMonitoringControllerStateProcessor controllerStateProcessor)
        {
            _controllerFactory = controllerFactory;
            _eventAggregator = eventAggregator;
            _controllerStateProcessor = controllerStateProcessor;
        }

        public IControllerBuilder<T> CreateEx<T>(IContainer container = null) where T : ControllerBase
        {
            // The using scope also covers WrapDecorator. It ends on return or exception, so the
            // event fires even if the inner factory throws.
            using var _ = WrapMeasurement<T>();

            return WrapDecorator(_controllerFactory.CreateEx<T>(container));
        }

        public IControllerBuilder<T> CreateEx<T, TParam>(TParam param, IContainer container = null) where T : ControllerBase
        {
            using var _ = WrapMeasurement<T>();

            return WrapDecorator(_controllerFactory.CreateEx<T, TParam>(param, container));
        }

        public IControllerBuilder<T> CreateExByType<T>(Type type, IContainer container = null) where T : ControllerBase
        {
            // The event uses the name of the passed Type, not of T.
            using var _ = WrapMeasurement(type);

            return WrapDecorator(_controllerFactory.CreateExByType<T>(type, container));
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T>(Type type, object serviceKey, IContainer container = null) where T : ControllerBase
        {
            using var _ = WrapMeasurement(type);

            return WrapDecorator(_controllerFactory.CreateExByTypeKeyed<T>(type, serviceKey, container));
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T, TParam>(TParam param, object serviceKey, IContainer container = null) where T : ControllerBase
        {
            // This keyed overload has no Type argument, so its event is named after T.
            using var _ = WrapMeasurement<T>();

            return WrapDecorator(_controllerFactory.CreateExByTypeKeyed<T, TParam>(param, serviceKey, container));
        }

        private IDisposable WrapMeasurement<T>() where T : ControllerBase
        {
            Stopwatch sw = Stopwatch.StartNew();

            // The elapsed time is truncated to whole milliseconds before it is raised, so 3.9 ms
            // is reported as 3 ms.
            return new DisposableSource(() => { _eventAggregator.ControllerCreated.Raise((typeof(T).Name, TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds))); });
        }

        private IDisposable WrapMeasurement(Type type)
        {
            Stopwatch sw = Stopwatch.StartNew();

            return new DisposableSource(() => { _eventAggregator.ControllerCreated.Raise((type.Name, TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds))); });
        }

        /// <summary>
        /// Each builder gets its own decorator, and that decorator shares this factory's aggregator
        /// and processor.
        /// </summary>
        private IControllerBuilder<T> WrapDecorator<T>(IControllerBuilder<T> builder) where T : ControllerBase => new ControllerBuilderLoadingDecorator<T>(builder, _eventAggregator, _controllerStateProcessor);
    }
}

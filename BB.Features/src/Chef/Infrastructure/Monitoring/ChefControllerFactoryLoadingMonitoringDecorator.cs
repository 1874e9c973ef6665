/*
 * Decorates the controller factory so that each CreateEx variant is timed and reported as a
 * ControllerCreated event. The builder it returns is wrapped in
 * ChefControllerBuilderLoadingMonitoringDecorator. Creation and building therefore arrive as
 * separate events: the first is measured here, the second when the caller later builds through the
 * wrapped builder. Every overload forwards the call inside a measurement scope and wraps the
 * result.
 */
using System;
using System.Diagnostics;
using BB.Controllers;
using Ioc;
using Monosyne.Utils;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefControllerFactoryLoadingMonitoringDecorator : IControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public ChefControllerFactoryLoadingMonitoringDecorator(IControllerFactory controllerFactory, ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _controllerFactory = controllerFactory;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public IControllerBuilder<T> CreateEx<T>(IContainer container = null) where T : ControllerBase
        {
            using (WrapMeasurement())
            {
                // The wrapping happens inside the using block, so its small cost is part of the
                // measured creation time.
                return WrapDecorator(_controllerFactory.CreateEx<T>(container));
            }
        }

        public IControllerBuilder<T> CreateEx<T, TParam>(TParam param, IContainer container = null) where T : ControllerBase
        {
            using (WrapMeasurement())
            {
                return WrapDecorator(_controllerFactory.CreateEx<T, TParam>(param, container));
            }
        }

        public IControllerBuilder<T> CreateExByType<T>(Type type, IContainer container = null) where T : ControllerBase
        {
            using (WrapMeasurement())
            {
                return WrapDecorator(_controllerFactory.CreateExByType<T>(type, container));
            }
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T>(Type type, object serviceKey, IContainer container = null) where T : ControllerBase
        {
            using (WrapMeasurement())
            {
                return WrapDecorator(_controllerFactory.CreateExByTypeKeyed<T>(type, serviceKey, container));
            }
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T, TParam>(TParam param, object serviceKey, IContainer container = null) where T : ControllerBase
        {
            using (WrapMeasurement())
            {
                return WrapDecorator(_controllerFactory.CreateExByTypeKeyed<T, TParam>(param, serviceKey, container));
            }
        }

        /// <summary>
        /// A fresh stopwatch per call lets nested or concurrent creations be timed on their own.
        /// </summary>
        private IDisposable WrapMeasurement()
        {
            var sw = Stopwatch.StartNew();

            var disposableSource = new DisposableSource(() =>
            {
                _loadingMonitoringEventAggregator.ControllerCreated.Raise(TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds));
            });

            return disposableSource;
        }

        /// <summary>
        /// The wrapper shares this factory's aggregator, so its build events reach the same
        /// subscribers as the creation events.
        /// </summary>
        private IControllerBuilder<T> WrapDecorator<T>(
            IControllerBuilder<T> builder) where T : ControllerBase
        {
            return new ChefControllerBuilderLoadingMonitoringDecorator<T>(builder, _loadingMonitoringEventAggregator);
        }
    }
}

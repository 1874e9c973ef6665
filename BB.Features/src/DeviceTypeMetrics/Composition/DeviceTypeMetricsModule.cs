/*
 * Registers the device type metrics services as single instances: the performance collector, also
 * exposed as a post-map-load command, the config collector as a root scope initializer, and the
 * cached settings.
 */
using Ioc;
using BB.Features.Composition.Infra;

namespace BB.Features.DeviceTypeMetrics.Composition
{
    public class DeviceTypeMetricsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<IOperationsPerformanceCollector, OperationsPerformanceCollector>()
                .As<Map.IPostMapLoadCommand>()
                .SingleInstance();

            builder.Register<IRootScopeInitializer, DeviceTypeMetricsConfigCollector>()
                .SingleInstance();

            builder.Register<DeviceTypeMetricsCachedSettings>()
                .SingleInstance();
        }
    }
}
